/*
 * Declares a callback type taking no arguments and returning nothing; combined targets run in
 * order.
 */
namespace V10_ {
    public delegate void WhenGetNew();
}
