/*
 * Defines a no-argument, no-result callback that several handlers can share through +=.
 */
namespace V9_Club {
    public delegate void WhenGetNew();
}
