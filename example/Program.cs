// Does the script host's part: mono CarAliases.Example.exe GAME_FOLDER FRAMES STEP...
// A model name seats the player in a vehicle of that model, T holds T down on the step's
// first frame while staying seated, walk puts the player on foot.
using System;
using System.Windows.Forms;
using GTA;

static class Program
{
    static void Main(string[] args)
    {
        Game.InstallFolder = args[0];
        int frames = int.Parse(args[1]);
        var script = new CarAliases.CarAliases();
        for (int step = 2; step < args.Length; step++)
        {
            if (args[step] == "walk")
                Script.Player.Character.CurrentVehicle = null;
            else if (args[step] != "T")
                Script.Player.Character.CurrentVehicle = new Vehicle { Model = (Model)args[step] };
            Console.WriteLine("-- " + args[step]);
            for (int frame = 0; frame < frames; frame++)
            {
                Script.HeldKey = args[step] == "T" && frame == 0 ? Keys.T : Keys.None;
                script.RaisePerFrameDrawing();
            }
        }
    }
}
