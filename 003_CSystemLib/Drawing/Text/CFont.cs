/*
 * Loads a bundled TrueType file from the font folder beside the application and returns its first
 * family through the ref parameter, or null when any step fails.
 */
using System;

namespace CSystemLib.Drawing.Text
{
    public class CFont
    {
        public static void fnFontIni(ref System.Drawing.FontFamily G_sFontFamily, System.Drawing.Font ControlFont)
        {
            //字體整合


            try
            {
                System.Drawing.Text.PrivateFontCollection fonts = new System.Drawing.Text.PrivateFontCollection();
                // The path is built from the application base directory; a missing file throws, so
                // the catch sets the family to null.
                fonts.AddFontFile(AppDomain.CurrentDomain.BaseDirectory + "font" + System.IO.Path.DirectorySeparatorChar + "Exo2-Bold.ttf");
                fonts.Families[0].IsStyleAvailable(System.Drawing.FontStyle.Regular);
                fonts.Families[0].IsStyleAvailable(System.Drawing.FontStyle.Bold);

                G_sFontFamily = new System.Drawing.FontFamily(fonts.Families[0].Name, fonts);

                // A trial font at the control's size and style checks that the family can be used,
                // and it is disposed at once.
                System.Drawing.Font fontTest = new System.Drawing.Font(G_sFontFamily, ControlFont.Size, ControlFont.Style);
                if (fontTest == null)
                {
                    G_sFontFamily = null;
                    System.GC.Collect();
                }
                fontTest.Dispose();
            }
            catch (System.Exception)
            {
                G_sFontFamily = null;
                System.GC.Collect();
            }
        }

    }
}
