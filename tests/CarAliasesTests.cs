/*
 * Drives CarAliases against the stubbed host, where each drawn text and each DisplayText message
 * becomes a console line that the tests capture. Each test writes the alias and config XML into a
 * temporary install folder and constructs the script. It then seats the player in a model and
 * raises frames. Aliases must be written before construction. The config file is written
 * afterwards and still applies on later frames. The player, the held key and the console writer
 * are static, shared state, so each test starts through Load.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using GTA;
using Xunit;

public class CarAliasesTests
{
    static readonly string Folder = Path.Combine(Path.GetTempPath(), "CarAliasesTests");
    static readonly string Scripts = Path.Combine(Folder, "scripts/CarAliases");
    /// <summary>
    /// Resolves to the repository's scripts/CarAliases folder, four levels above the test output
    /// folder.
    /// </summary>
    static readonly string Shipped = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../scripts/CarAliases/");
    /// <summary>
    /// Expected text rectangle for 20-pixel padding on both axes. On a 1920x1080 monitor this gives
    /// {X=20,Y=20,Width=1880,Height=1040}.
    /// </summary>
    static readonly string Screen = "{X=20,Y=20,Width=" + (SystemInformation.PrimaryMonitorSize.Width - 40)
        + ",Height=" + (SystemInformation.PrimaryMonitorSize.Height - 40) + "}";
    StringWriter output;

    static void Write(string name, string xml)
    {
        Directory.CreateDirectory(Scripts);
        File.WriteAllText(Path.Combine(Scripts, name), xml);
    }

    /// <summary>
    /// Values are inserted as raw text so tests can pass out-of-range or non-numeric values. The
    /// other settings stay fixed: top-bottom padding 20, YAlign 2, color #00FF00, not bold, italic.
    /// </summary>
    static void Config(string padding = "20", string xAlign = "1", string family = "0", string size = "30", string upper = "0")
    {
        Write("CarAliases_Config.xml", "<c><Padding-Left-Right>" + padding + "</Padding-Left-Right><Padding-Top-Bottom>20</Padding-Top-Bottom><XAlign>"
            + xAlign + "</XAlign><YAlign>2</YAlign><FontColor>#00FF00</FontColor><FontFamily>" + family + "</FontFamily><FontBold>0</FontBold>"
            + "<FontItalic>1</FontItalic><ToUpper>" + upper + "</ToUpper><FontSize>" + size + "</FontSize></c>");
    }

    /// <summary>
    /// The order matters: the folder and output redirection must be in place before the
    /// constructor, so that the syntax-error message it prints is captured.
    /// </summary>
    CarAliases.CarAliases Load(string aliases = "<OrigName>INFERNUS</OrigName><OutPutName>Diablo</OutPutName>")
    {
        Write("CarAliases.xml", "<a>" + aliases + "</a>");
        Game.InstallFolder = Folder;
        Script.Player.Character.CurrentVehicle = null;
        output = new StringWriter();
        Console.SetOut(output);
        return new CarAliases.CarAliases();
    }

    /// <summary>
    /// Clears earlier output first, so the returned lines come only from these frames. The key is
    /// held only on frame 0, and empty lines are dropped.
    /// </summary>
    string[] Frames(CarAliases.CarAliases script, string model, int count = 1, Keys key = Keys.None)
    {
        Script.Player.Character.CurrentVehicle = model == null ? null : new Vehicle { Model = (Model)model };
        output.GetStringBuilder().Clear();
        for (int frame = 0; frame < count; frame++)
        {
            Script.HeldKey = frame == 0 ? key : Keys.None;
            script.RaisePerFrameDrawing();
        }
        return output.ToString().Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
    }

    [Fact]
    public void DrawsTheAliasOfAListedVehicleWithTheConfigStyle()
    {
        var script = Load();
        File.Copy(Shipped + "CarAliases_Config.xml", Path.Combine(Scripts, "CarAliases_Config.xml"), true);
        // A model with no alias draws nothing.
        Assert.Empty(Frames(script, "BANSHEE"));
        Assert.Equal(new[] { "Diablo | " + Screen + " | Center, Bottom | #FFCC00 | Arial 30 bold" }, Frames(script, "INFERNUS"));
    }

    [Fact]
    public void ShowsTheNameFor150FramesAgainAfterTOrWalkingAway()
    {
        var script = Load();
        Config();
        // Of 200 frames seated in the same vehicle, only the first 150 draw the alias.
        Assert.Equal(150, Frames(script, "INFERNUS", 200).Length);
        // Pressing T while still seated restarts the 150-frame count.
        Assert.Equal(150, Frames(script, "INFERNUS", 200, Keys.T).Length);
        // On foot, nothing is drawn, and the next vehicle entry shows the name for 150 frames
        // again.
        Assert.Empty(Frames(script, null));
        Assert.Equal(150, Frames(script, "INFERNUS", 200).Length);
    }

    [Fact]
    public void UnequalTagCountsShowTheErrorAndDrawNothing()
    {
        var script = Load("<OrigName>INFERNUS</OrigName><OutPutName>Diablo</OutPutName><OrigName>SULTAN</OrigName>");
        // The constructor reports two OrigName tags against one OutPutName, and afterwards no
        // alias is drawn at all.
        Assert.Equal("CarAliases.net Syntax error in XML File!", output.ToString().Trim());
        Config();
        Assert.Empty(Frames(script, "INFERNUS"));
    }

    [Fact]
    public void GetIntAttribGivesTheDefaultOnlyForNullOrEmpty()
    {
        Assert.Equal(7, CarAliases.CarAliases.GetIntAttrib(null, 7));
        Assert.Equal(7, CarAliases.CarAliases.GetIntAttrib("", 7));
        Assert.Equal(42, CarAliases.CarAliases.GetIntAttrib("42", 7));
        // Text that is not a number gives 0, not the default.
        Assert.Equal(0, CarAliases.CarAliases.GetIntAttrib("abc", 7));
    }

    [Fact]
    public void ConfigRules()
    {
        var script = Load();
        Config(xAlign: "2", family: "7", size: "40");
        // An XAlign of 2 gives Right alignment and font index 7 gives Courier New.
        Assert.Equal("Diablo | " + Screen + " | Right, Bottom | #00FF00 | Courier New 40 italic", Frames(script, "INFERNUS").Single());

        // One value out of range restores every default; a font index or size out of range keeps the previous one.
        Config("-1", "2", "20", "61");
        // With defaults restored, the rectangle is a fixed 800x600 instead of the monitor size,
        // and the alignment is Left, Top.
        Assert.Equal("Diablo | {X=20,Y=20,Width=800,Height=600} | Left, Top | #00FF00 | Courier New 40 italic", Frames(script, "INFERNUS").Single());

        Config(upper: "1");
        // With ToUpper set to 1, the alias is drawn in upper case.
        Assert.StartsWith("DIABLO |", Frames(script, "INFERNUS").Single());
    }
}
