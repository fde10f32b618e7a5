/*
 * Lists the comparison kinds a benchmark can use, from equality to inclusion.
 */
namespace Ifc.Base.IfcClasses
{
    public enum IfcBenchmarkEnum
    {
        EQUALTO, GREATERTHAN, GREATERTHANOREQUALTO, INCLUDEDIN, INCLUDES, LESSTHAN, LESSTHANOREQUALTO, NOTEQUALTO, NOTINCLUDEDIN, NOTINCLUDES
    }
}
