/*
 * Declares a parameterless void callback type; callers pass no data and receive no result.
 */
namespace V9_OLR {
    public delegate void WhenGetNew_OLR();
}
