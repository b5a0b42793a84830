// Stands in for the game's script host and renderer: no game, only the members CarAliases calls,
// plus what the host side needs to raise a frame, hold a key down and seat the player.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace GTA
{
    public class Script
    {
        public static Player Player { get; } = new Player();
        public static Keys HeldKey { get; set; }

        public event EventHandler<GraphicsEventArgs> PerFrameDrawing;

        public void RaisePerFrameDrawing()
        {
            PerFrameDrawing?.Invoke(this, new GraphicsEventArgs());
        }

        /// <summary>
        /// Unlike the real host, which reads the keyboard, this stub compares against HeldKey, so a
        /// key counts as pressed only on frames where the host side has set it.
        /// </summary>
        protected bool isKeyPressed(Keys key)
        {
            return HeldKey == key;
        }
    }

    public static class Game
    {
        public static string InstallFolder { get; set; }

        public static void DisplayText(string text)
        {
            Console.WriteLine(text);
        }
    }

    public class Player
    {
        public Ped Character { get; } = new Ped();
    }

    public class Ped
    {
        public Vehicle CurrentVehicle { get; set; }

        public bool isInVehicle()
        {
            return CurrentVehicle != null;
        }
    }

    public class Vehicle
    {
        public Model Model { get; set; }
    }

    public struct Model
    {
        readonly string name;

        Model(string name)
        {
            this.name = name;
        }

        public static explicit operator Model(string name)
        {
            return new Model(name);
        }

        public static bool operator ==(Model a, Model b)
        {
            return string.Equals(a.name, b.name, StringComparison.OrdinalIgnoreCase);
        }

        public static bool operator !=(Model a, Model b)
        {
            return !(a == b);
        }

        public override bool Equals(object obj)
        {
            return obj is Model && this == (Model)obj;
        }

        public override int GetHashCode()
        {
            return (name ?? "").ToUpperInvariant().GetHashCode();
        }
    }

    public enum FontScaling { FontSize }

    [Flags]
    public enum TextAlignment { Left = 1, Center = 2, Right = 4, Top = 8, VCenter = 16, Bottom = 32 }

    public class Font
    {
        readonly string description;

        public Font(string family, float size, FontScaling scaling, bool bold, bool italic)
        {
            description = family + " " + size + (bold ? " bold" : "") + (italic ? " italic" : "");
        }

        public override string ToString()
        {
            return description;
        }
    }

    public class GraphicsEventArgs : EventArgs
    {
        public Graphics Graphics { get; } = new Graphics();
    }

    public class Graphics
    {
        public void DrawText(string text, Rectangle rect, TextAlignment alignment, Color color, Font font)
        {
            // Instead of rendering, this stub prints one line per call, with the color as six hex
            // digits of RGB and alpha dropped.
            Console.WriteLine("{0} | {1} | {2} | #{3:X6} | {4}", text, rect, alignment, color.ToArgb() & 0xFFFFFF, font);
        }
    }
}
