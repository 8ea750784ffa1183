namespace V9_Past {
    /// <summary>
    /// Separate type from V9_.WhenGetNew despite matching signature, so callbacks of this older
    /// clock version stay apart from the current ones.
    /// </summary>
    public delegate void WhenGetNew();
}
