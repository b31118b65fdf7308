using System;

[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct)]
public class JsonClassInstantiationAttribute : Attribute
{
    public enum Modes
    {
        Auto,
        Manual
    }

    public Modes mode;
    // Json names of the members passed to the constructor, in its parameter order.
    public string[] ConstructorArgs;
    public string[] ConstructorJsonDataArgs;
}
