namespace DRAVEVIO.Robotics.RSPP.Machining.Properties
{
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute(), global::System.Runtime.CompilerServices.CompilerGeneratedAttribute(), global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    internal class PathViewImages
    {
        private static System.Resources.ResourceManager resourceMan;

        private static System.Globalization.CultureInfo resourceCulture;

        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal PathViewImages()
        {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    System.Resources.ResourceManager temp = new System.Resources.ResourceManager("DRAVEVIO.Robotics.RSPP.Machining.Properties.PathViewImages", typeof(PathViewImages).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static System.Globalization.CultureInfo Culture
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

        internal static byte[] editpick
        {
            get
            {
                object obj = ResourceManager.GetObject("editpick", resourceCulture);
                return ((byte[])(obj));
            }
        }

        internal static System.Drawing.Bitmap EnableToolIndicator
        {
            get
            {
                object obj = ResourceManager.GetObject("EnableToolIndicator", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap GapEmptyPart200
        {
            get
            {
                object obj = ResourceManager.GetObject("GapEmptyPart200", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap GapServiceIcon32
        {
            get
            {
                object obj = ResourceManager.GetObject("GapServiceIcon32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap GapSetupIcon32
        {
            get
            {
                object obj = ResourceManager.GetObject("GapSetupIcon32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap JumpToTarget
        {
            get
            {
                object obj = ResourceManager.GetObject("JumpToTarget", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap MoveAlongPathProcedure
        {
            get
            {
                object obj = ResourceManager.GetObject("MoveAlongPathProcedure", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap MoveToMoveInstruction
        {
            get
            {
                object obj = ResourceManager.GetObject("MoveToMoveInstruction", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap SelectAllPaths
        {
            get
            {
                object obj = ResourceManager.GetObject("SelectAllPaths", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap SimulationStop
        {
            get
            {
                object obj = ResourceManager.GetObject("SimulationStop", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Icon stop
        {
            get
            {
                object obj = ResourceManager.GetObject("stop", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }

        internal static System.Drawing.Bitmap ViewViewCenter
        {
            get
            {
                object obj = ResourceManager.GetObject("ViewViewCenter", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
    }
}
