/*
 * Unit-tagged value wrappers compared by value; a Second cannot be passed where a Minute is
 * expected.
 */
namespace Solribex.Mathematics.Model.Dimensions;

public static class Time
{
    public readonly record struct Millisecond(float Value);

    public readonly record struct Second(float Value);

    public readonly record struct Minute(float Value);
}

public static class Length
{
    public readonly record struct Metre(double Value);
}
