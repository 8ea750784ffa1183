/*
 * Declares a parameterless void callback; invoking an unassigned (null) instance throws
 * NullReferenceException.
 */
namespace V9_ {
    public delegate void WhenGetNew();
}
