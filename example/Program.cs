using System;
using System.IO;
using SYBEFEN.Ads.Platform.UWP;

// Runs the UWP post-process that a Unity editor build step would run after building a UWP project:
// dotnet run --project example -- PROJECT_FOLDER PROJECT.csproj ADMEDIATOR_ID ADMEDIATOR_NAME
class Program
{
    static int Main(string[] args)
    {
        if (args.Length != 4)
        {
            Console.WriteLine("usage: example PROJECT_FOLDER PROJECT.csproj ADMEDIATOR_ID ADMEDIATOR_NAME");
            return 2;
        }

        var postProcess = new PostProcess(new PostProcess.Settings
        {
            CSharpProjectPath = Path.GetFullPath(args[0]).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar,
            CSharpProjectName = args[1],
        });
        postProcess.IncludeRequiredAdvertisingSDKInProject();
        postProcess.CreateAdMediatorConfigAndIncludeInProject(args[2], args[3]);
        Console.WriteLine("Added the Advertising SDK reference and AdMediator.config to " + args[1]);
        return 0;
    }
}
