namespace Sense.Properties
{
    /// <summary>
    /// Stark typisierte Ressourcenklasse für Sounds
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal Resources()
        {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    resourceMan = new global::System.Resources.ResourceManager("Sense.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                resourceCulture = value;
            }
        }

        internal static byte[] Keyboard
        {
            get
            {
                return (byte[])ResourceManager.GetObject("Keyboard", resourceCulture);
            }
        }

        internal static byte[] PlausiHart
        {
            get
            {
                return (byte[])ResourceManager.GetObject("PlausiHart", resourceCulture);
            }
        }

        internal static byte[] PlausiWeich
        {
            get
            {
                return (byte[])ResourceManager.GetObject("PlausiWeich", resourceCulture);
            }
        }
    }
}
