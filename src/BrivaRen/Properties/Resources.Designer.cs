namespace BrivaRen.Properties
{
    /// <summary>
    /// Strongly typed access to the images in Resources.resx.
    /// </summary>
    internal class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new global::System.Resources.ResourceManager("BrivaRen.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        private static global::System.Drawing.Bitmap GetBitmap(string name)
        {
            return (global::System.Drawing.Bitmap)ResourceManager.GetObject(name);
        }

        internal static global::System.Drawing.Bitmap add { get { return GetBitmap("add"); } }
        internal static global::System.Drawing.Bitmap download { get { return GetBitmap("download"); } }
        internal static global::System.Drawing.Bitmap edit { get { return GetBitmap("edit"); } }
        internal static global::System.Drawing.Bitmap excel { get { return GetBitmap("excel"); } }
        internal static global::System.Drawing.Bitmap import { get { return GetBitmap("import"); } }
        internal static global::System.Drawing.Bitmap printer { get { return GetBitmap("printer"); } }
        internal static global::System.Drawing.Bitmap signal { get { return GetBitmap("signal"); } }
        internal static global::System.Drawing.Bitmap trash { get { return GetBitmap("trash"); } }
        internal static global::System.Drawing.Bitmap upload_file { get { return GetBitmap("upload_file"); } }
    }
}
