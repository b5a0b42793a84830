/*
 * Loads pairs of vehicle model names and display names from an XML file once, at construction. It
 * then hooks a per-frame drawing handler that runs while the player is in a vehicle and the
 * display counter is below its limit. Each such frame it re-reads a style config XML, checks each
 * value against a range and draws the matching display name with the accepted style. The counter
 * goes up only on frames where a name is drawn. Leaving the vehicle, or pressing T while in one,
 * resets the counter so the name is shown again.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;

using System.Windows.Forms;
using System.Drawing;

using GTA;

namespace CarAliases
{
    public class CarAliases : GTA.Script
    {
        /// <summary>
        /// Filled from TextFontFamily in the constructor; the FontFamily config value is an index
        /// into this list.
        /// </summary>
        List<String> fontfam = new List<string>();
        /// <summary>
        /// CarModel and CarRealName are parallel lists: entry i of each comes from the i-th
        /// OrigName and i-th OutPutName element.
        /// </summary>
        List<String> CarModel = new List<string>();
        List<String> CarRealName = new List<string>();

        /// <summary>
        /// Returns defVal for null or empty text. Otherwise it returns the int.TryParse result, and
        /// TryParse writes 0 on failure, so text like "abc" yields 0 rather than defVal.
        /// </summary>
        public static int GetIntAttrib(string attrib, int defVal)
        {
            if (attrib == null)
                return defVal;

            if (attrib == string.Empty)
                return defVal;

            int num = defVal;

            int.TryParse(attrib, out num);

            return num;
        }

        /// <summary>
        /// A single field serves as the loop counter in both the constructor and CarShower.
        /// </summary>
        private int i;
        private int time_show_name_start;
        /// <summary>
        /// At one increment per drawn frame, the name stays on screen for 150 frames before
        /// CarShower stops drawing.
        /// </summary>
        private int time_show_name_max = 150;

        int PaddingLeftRight = 20;
        int PaddingTopBottom = 20;
        int TextBoxSizeW = 800;
        int TextBoxSizeH = 600;
        Rectangle rect = new Rectangle(20, 20, 800, 600);

        TextAlignment HorizAlign;
        TextAlignment VertAlign;

        int FontSize = 30;

        int SetFontNum;

        bool isBold = false;
        bool isItalic = false;

        /// <summary>
        /// Config values 0, 1 and 2 index these arrays; any other value sends the settings to the
        /// fallback branch.
        /// </summary>
        TextAlignment[] xAl_arr = { TextAlignment.Left, TextAlignment.Center, TextAlignment.Right };
        TextAlignment[] yAl_arr = { TextAlignment.Top, TextAlignment.VCenter, TextAlignment.Bottom };

        /// <summary>
        /// Monitor size is kept as text and parsed back through GetIntAttrib, falling back to 800
        /// or 600.
        /// </summary>
        string MonSizeW = SystemInformation.PrimaryMonitorSize.Width.ToString();
        string MonSizeH = SystemInformation.PrimaryMonitorSize.Height.ToString();

        string[] TextFontFamily = { "Arial", 
            "Aharoni", 
            "Arial Black", 
            "Bauhaus 93", 
            "Berlin Sans FB", 
            "Broadway",
            "Comic Sans MS",
            "Courier New",
            "Estrangelo Edessa",
            "Footlight MT Light",
            "Georgia",
            "Impact",
            "Jokerman",
            "Magneto",
            "Niagara Solid",
            "Palatino Linotype",
            "Ravie",
            "Tahoma",
            "Times New Roman",
            "Verdana" };

        public CarAliases()
        {
            #region Load XML
            XmlDocument doc = new XmlDocument();
            doc.Load(Game.InstallFolder + @"\scripts\CarAliases\CarAliases.xml");

            XmlNodeList OrigName = doc.GetElementsByTagName("OrigName");
            XmlNodeList OutPutName = doc.GetElementsByTagName("OutPutName");

            // If the tag counts differ, no alias is loaded at all, so nothing will ever be drawn.
            if (OrigName.Count == OutPutName.Count)
            {
                for (i = 0; i < OrigName.Count; i++)
                {
                    CarModel.Add(OrigName[i].InnerXml.ToString());
                    CarRealName.Add(OutPutName[i].InnerXml.ToString());
                }
            }
            else
            {
                Game.DisplayText("CarAliases.net Syntax error in XML File!");
            }
            #endregion

            #region fonts.internal
            for (i = 0; i < TextFontFamily.Count(); i++)
                fontfam.Add(TextFontFamily[i]);
            #endregion

            PerFrameDrawing += CarShower;
        }

        public void CarShower(object sender, GraphicsEventArgs d)
        {
            // If the vehicle matches no alias, the counter never rises, so the config file is
            // re-read on every frame while the player is in that vehicle.
            if (Player.Character.isInVehicle() && time_show_name_start<time_show_name_max)
            {
                #region Установка параметров шрифта
                XmlDocument doc = new XmlDocument();
                doc.Load(Game.InstallFolder + @"\scripts\CarAliases\CarAliases_Config.xml");

                XmlNodeList PaddingLeftRightX = doc.GetElementsByTagName("Padding-Left-Right");
                XmlNodeList PaddingTopBottomX = doc.GetElementsByTagName("Padding-Top-Bottom");
                XmlNodeList XAlign = doc.GetElementsByTagName("XAlign");
                XmlNodeList YAlign = doc.GetElementsByTagName("YAlign");
                XmlNodeList FontColor = doc.GetElementsByTagName("FontColor");
                XmlNodeList FontFamily = doc.GetElementsByTagName("FontFamily");
                XmlNodeList FontBold = doc.GetElementsByTagName("FontBold");
                XmlNodeList FontItalic = doc.GetElementsByTagName("FontItalic");
                XmlNodeList ToUpperX = doc.GetElementsByTagName("ToUpper");
                XmlNodeList FontSizeX = doc.GetElementsByTagName("FontSize");

                // Indexing [0] requires every tag to be present in the config file.
                string ColorHex = FontColor[0].InnerXml.ToString();
                int PLRX = GetIntAttrib(PaddingLeftRightX[0].InnerXml.ToString(), 20);
                int PTBX = GetIntAttrib(PaddingTopBottomX[0].InnerXml.ToString(), 20);
                int AlignX = GetIntAttrib(XAlign[0].InnerXml.ToString(), 1);
                int AlignY = GetIntAttrib(YAlign[0].InnerXml.ToString(), 0);
                int SetFont = GetIntAttrib(FontFamily[0].InnerXml.ToString(), 0);
                int BoldFont = GetIntAttrib(FontBold[0].InnerXml.ToString(), 0);
                int ItalicFont = GetIntAttrib(FontItalic[0].InnerXml.ToString(), 0);
                int ToUpper = GetIntAttrib(ToUpperX[0].InnerXml.ToString(), 0);
                int FontSizeXX = GetIntAttrib(FontSizeX[0].InnerXml.ToString(), 30);

                // Only the value 1 turns the style on; any other number leaves it off.
                isBold = (BoldFont == 1);

                isItalic = (ItalicFont == 1);

                // An out-of-range index keeps the previous SetFontNum, which starts at 0 (Arial).
                if ((SetFont >= 0) & (SetFont <= (fontfam.Count() - 1)))
                    SetFontNum = SetFont;

                // A size outside 20 to 60 keeps the last accepted size, which starts at 30.
                if ((FontSizeXX >= 20) & (FontSizeXX <= 60))
                    FontSize = FontSizeXX;

                // Example: on a 1920x1080 monitor with padding 40 and 30, the box becomes
                // 1840x1020 at (40,30). If any check fails, every layout field returns to the
                // defaults of 20, 20, 800x600, Top and Left.
                if ((PLRX >= 0) & (PTBX >= 0) & (AlignX >= 0) & (AlignY >= 0)
                    & (PLRX * 2 <= GetIntAttrib(MonSizeW, 800)) & (PTBX * 2 <= GetIntAttrib(MonSizeH, 600))
                    & (AlignX <= 2) & (AlignY <= 2))
                {
                    PaddingLeftRight = PLRX;
                    PaddingTopBottom = PTBX;

                    TextBoxSizeW = GetIntAttrib(MonSizeW, 800) - (PLRX * 2);
                    TextBoxSizeH = GetIntAttrib(MonSizeH, 600) - (PTBX * 2);

                    VertAlign = yAl_arr[AlignY];
                    HorizAlign = xAl_arr[AlignX];
                }
                else
                {
                    PaddingLeftRight = 20;
                    PaddingTopBottom = 20;
                    TextBoxSizeW = 800;
                    TextBoxSizeH = 600;
                    VertAlign = TextAlignment.Top;
                    HorizAlign = TextAlignment.Left;
                }

                GTA.Font font = new GTA.Font(fontfam[SetFontNum], (float)FontSize, GTA.FontScaling.FontSize, isBold, isItalic);
                rect = new Rectangle(PaddingLeftRight, PaddingTopBottom, TextBoxSizeW, TextBoxSizeH);
                #endregion

                #region вывод текста
                Vehicle veh = Player.Character.CurrentVehicle;
                // Each matching entry draws and increments the counter, so a duplicated model name
                // draws twice and runs out the limit sooner.
                for (i = 0; i < CarModel.Count(); i++)
                {
                    // The stored string is converted to GTA.Model and compared with the current
                    // vehicle's model.
                    if (veh.Model == (GTA.Model)CarModel[i])
                        {
                            string RealName = CarRealName[i];
                            if ( ToUpper == 1 )
                                RealName = RealName.ToUpper();

                            // The horizontal and vertical flags are combined into one alignment.
                            // FromHtml parses the config colour text, such as "#FF0000".
                            d.Graphics.DrawText(RealName, rect, (HorizAlign | VertAlign ), ColorTranslator.FromHtml(ColorHex), font);
                        time_show_name_start++;
                    }
                }
                #endregion
            }
            else
            {
                // Outside a vehicle, a non-zero counter is cleared. Inside a vehicle, after the
                // limit is reached, pressing T clears it so the name shows again.
                if ( ( !Player.Character.isInVehicle() && (time_show_name_start != 0) ) || (Player.Character.isInVehicle() && isKeyPressed(Keys.T) ) )
                    time_show_name_start = 0;
            }
        }

    }
}
