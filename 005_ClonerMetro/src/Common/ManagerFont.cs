/*
 * Loads the TrueType fonts embedded as resources in the entry assembly and puts them on WinForms
 * controls. FontFamilies loads them on first use while the shared collection is still empty. Each
 * font's bytes are installed with GDI for the process and also added to the private collection.
 * ApplyFont builds a new Font from a chosen family and keeps the control's size and style.
 * ApplyToControls walks a control tree and picks one of two families by control name.
 */
using System;
using System.Drawing;
using System.Drawing.Text;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace ClonerMetro.Common
{
    //static class for loadfont, apply font
    public static class ManagerFont
    {
        [DllImport("gdi32")]
        internal static extern IntPtr AddFontMemResourceEx(IntPtr pbFont, uint cbFont, IntPtr pdv, [In] ref uint pcFonts);

        /// <summary>
        /// Shared by every method here: LoadFonts fills it, and all reads go through FontFamilies.
        /// </summary>
        private static PrivateFontCollection s_FontCollection = new PrivateFontCollection();

        public static FontFamily[] FontFamilies
        {
            get
            {
                // If loading finds no matching resources, Families stays empty and the next access
                // tries to load again.
                if (s_FontCollection.Families.Length == 0)
                {
                    LoadFonts();
                }
                return s_FontCollection.Families;
            }
        }

        public static void ApplyFont(Int32 family, Control control)
        {
            // The index follows the order of Families, so an index out of range throws
            // IndexOutOfRangeException.
            control.Font = new Font(FontFamilies[family], control.Font.Size, control.Font.Style);
        }

        public static void ApplyFont(String family, Control control)
        {
            foreach (FontFamily item in FontFamilies)
            {
                // The names are compared without regard to case. If no family matches, the control
                // keeps its font; if several match, the last one wins.
                if (item.Name.ToLower().Equals(family.ToLower()))
                {
                    control.Font = new Font(
                        item, 
                        control.Font.Size, 
                        control.Font.Style, 
                        GraphicsUnit.Point);
                }
            }
        }

        public static void LoadFonts()
        {
            // GetEntryAssembly can return null, and then there is nothing to load from.
            if (Assembly.GetEntryAssembly() == null || Assembly.GetEntryAssembly().GetManifestResourceNames() == null)
                return;

            foreach (var resourceName in Assembly.GetEntryAssembly().GetManifestResourceNames())
            {
                // The ".Fonts." part is case-sensitive but the extension is not, so
                // "X.Fonts.A.TTF" matches and "X.fonts.A.ttf" does not.
                if (resourceName.Contains(".Fonts.") && resourceName.ToLower().EndsWith(".ttf"))
                {
                    using (System.IO.Stream fontStream = Assembly.GetEntryAssembly().GetManifestResourceStream(resourceName))
                    {
                        try
                        {
                            IntPtr ptrFont = Marshal.AllocCoTaskMem((int)fontStream.Length);
                            byte[] buffer = new byte[fontStream.Length];
                            fontStream.Read(buffer, 0, (int)fontStream.Length);
                            Marshal.Copy(buffer, 0, ptrFont, (int)fontStream.Length);

                            // On return it holds the number of fonts GDI installed; the returned
                            // handle is not kept.
                            uint pcFonts = 1;
                            AddFontMemResourceEx(ptrFont, (uint)buffer.Length, IntPtr.Zero, ref pcFonts);

                            // The font data is copied into unmanaged memory because AddMemoryFont
                            // takes a pointer rather than a stream. The collection reads that memory
                            // whenever it draws, so it stays allocated as long as the collection.
                            s_FontCollection.AddMemoryFont(ptrFont, (int)fontStream.Length);
                            fontStream.Close();
                        }
                        catch
                        {
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Leaf controls with one of these exact, case-sensitive names get the first family; every
        /// other leaf gets the second.
        /// </summary>
        static string[] arrayLabelPersonally = new string[] { "labelTitle", "labelSubTitle"
            , "lblApp", "lblPrinter" };

        static void ApplyToControl(Control control)
        {
            if (arrayLabelPersonally.Contains(control.Name))
                ApplyFont("Museo For Torritix", control);
            else
                ApplyFont("Museo Sans For Torritix", control);
        }

        public static void ApplyToControls(Control.ControlCollection controls)
        {
            foreach (Control control in controls)
            {
                // Only leaves are restyled, so a container with children keeps its own font while
                // the recursion goes to any depth.
                if (control.HasChildren)
                {
                    ApplyToControls(control.Controls);
                }
                else
                {
                    ApplyToControl(control);
                }
            }
        }
    }
}
