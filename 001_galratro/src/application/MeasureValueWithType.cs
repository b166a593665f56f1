/*
 * Pairs a measure value with a Type, held as two public mutable fields.
 */
namespace galratro.application
{
    using galratro.domain;
    using System;

    public struct MeasureValueWithType
    {
        public MeasureValue value;
        public Type type;
    }
}
