// Stands in for the service that fills the IFC model store from IFC files (not in the repository):
// IfcLoader <file.ifc> <connection string> [model name] loads the file into the store's tables of
// that database (database/schema.sql, section 008), replacing the model kept there.
using System;

namespace IfcLoader;

public static class Program
{
    public static int Main(string[] args)
    {
        if (args.Length < 2)
        {
            Console.Error.WriteLine("usage: IfcLoader <file.ifc> <connection string> [model name]");
            return 2;
        }

        var modelName = args.Length > 2 ? args[2] : System.IO.Path.GetFileNameWithoutExtension(args[0]);
        var count = IfcModelLoader.Load(args[0], args[1], modelName);
        Console.WriteLine($"{count} entities of '{args[0]}' loaded as model '{modelName}'.");
        return 0;
    }
}
