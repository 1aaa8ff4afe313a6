using System;



namespace Unity.IL2CPP.CompilerServices
{
    /// <summary>
    /// Sets a compiler option for the current type, method or property. Allows fine control of null checks, division by zero checks, division overflow checks and array bounds checks.
    /// <example>
    ///[Il2CppSetOption(Option.NullChecks, false)]
    ///[Il2CppSetOption(Option.DivideByZeroChecks, false)]
    ///[Il2CppSetOption(Option.ArrayBoundsChecks, false)]
    /// </example>
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Method | AttributeTargets.Property, Inherited = false, AllowMultiple = true)]
    public class Il2CppSetOptionAttribute : Attribute
    {
        /// <summary>
        /// Sets a compiler option for the current type, method or property. Allows fine control of null checks, division by zero checks, division overflow checks and array bounds checks.
        /// <example>
        /// [Il2CppSetOption(Option.NullChecks, false)]
        /// [Il2CppSetOption(Option.DivideByZeroChecks, false)]
        /// [Il2CppSetOption(Option.ArrayBoundsChecks, false)]
        /// public void TestMethod()
        /// {
        /// }
        /// </example>
        /// </summary>
        /// <param name="option">Compiler option</param>
        /// <param name="value">Option value</param>
        public Il2CppSetOptionAttribute(Option option, object value)
        {
            Option = option;
            Value = value;
        }

        /// <summary>
        /// Compiler option
        /// </summary>
        public Option Option { get; private set; }
        /// <summary>
        /// Option value
        /// </summary>
        public object Value { get; private set; }
    }
}
