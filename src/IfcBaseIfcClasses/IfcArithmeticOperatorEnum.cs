/*
 * Lists the arithmetic operators: add, divide, modulo, multiply, subtract.
 */
namespace Ifc.Base.IfcClasses
{
    public enum IfcArithmeticOperatorEnum
    {
        ADD, DIVIDE, MODULO, MULTIPLY, SUBTRACT
    }
}
