/*
 * Gives generic arithmetic over wrapped values by finding an operations object for the underlying
 * type at run time. ArithmeticValue<T> wraps a T. Its Arithmetic property asks the static
 * Arithmetics registry for the IArithmetic stored under typeof(T), and the Add, Sub, Mul and Div
 * extension methods dispatch through that object. IntegerArithmetic and FloatingArithmetic supply
 * the int and double operations. Their Register methods must run before any value of that type
 * does arithmetic.
 */
using System;
using System.Collections.Generic;

namespace torneTec.Common.Foundation.FundamentalTypes
{
    /// <summary>
    /// The two implicit operators let the operation structs compute on raw int or double values and
    /// return them rewrapped.
    /// </summary>
    public struct ArithmeticValue<T> : IArithmeticValue<ArithmeticValue<T>>
    {

        private T value;
        public ArithmeticValue(T value)
        {
            this.value = value;
        }
        public T Value { get { return value; } }

        public static implicit operator ArithmeticValue<T>(T value)
        {
            return new ArithmeticValue<T>(value);
        }

        public static implicit operator T(ArithmeticValue<T> value)
        {
            return value.Value;
        }
        #region IArithmeticValue<ArithmeticValue> Members

        /// <summary>
        /// Looked up anew on each access; throws InvalidOperationException while nothing is
        /// registered for T.
        /// </summary>
        public IArithmetic<ArithmeticValue<T>> Arithmetic
        {
            get
            {
                return Arithmetics.Get<T>();
            }
        }

        #endregion

        #region overrides
        public override int GetHashCode()
        {
            return value.GetHashCode();
        }

        public override string ToString()
        {
            return value.ToString();
        }

        #endregion
    }

    public static class Arithmetics
    {
        static Dictionary<Type, Object> map = new Dictionary<Type, object>();
        /// <summary>
        /// Uses Dictionary.Add, so registering the same type twice throws ArgumentException; the
        /// instance of u is built by Activator.CreateInstance, which works for any struct.
        /// </summary>
        public static void Set(Type t, Type u)
        {
            map.Add(t, Activator.CreateInstance(u));
        }

        /// <summary>
        /// The cast throws InvalidCastException if the object stored for T does not implement
        /// IArithmetic&lt;ArithmeticValue&lt;T&gt;&gt;.
        /// </summary>
        public static IArithmetic<ArithmeticValue<T>> Get<T>()
        {
            Type key = typeof(T);
            Object value;
            if (map.TryGetValue(key, out value))
            {
                return (IArithmetic<ArithmeticValue<T>>)value;
            }
            else
                throw new InvalidOperationException(string.Format("Arithmetics subsystem not initialized for '{0}' operations.", key.Name));
        }

        /// <summary>
        /// These four extension methods take their operations object from the left operand only.
        /// </summary>
        public static T Add<T>(this T left, T right) where T : IArithmeticValue<T>
        {
            return left.Arithmetic.Add(left, right);
        }
        public static T Sub<T>(this T left, T right) where T : IArithmeticValue<T>
        {
            return left.Arithmetic.Sub(left, right);
        }

        public static T Mul<T>(this T left, T right) where T : IArithmeticValue<T>
        {
            return left.Arithmetic.Mul(left, right);
        }

        /// <summary>
        /// Example: with IntegerArithmetic registered, a = 7 and b = 2 as
        /// ArithmeticValue&lt;int&gt;; a.Div(b) finds IntegerArithmetic through a.Arithmetic,
        /// computes 7 / 2 = 3 and returns 3 wrapped again.
        /// </summary>
        public static T Div<T>(this T left, T right) where T : IArithmeticValue<T>
        {
            return left.Arithmetic.Div(left, right);
        }
    }

    #region IntegerArithmetics

    public struct IntegerArithmetic : IArithmetic<ArithmeticValue<int>>
    {
        public static void Register()
        {
            Arithmetics.Set(typeof(int), typeof(IntegerArithmetic));
        }
        #region IArithmetic<ArithmeticValue<int>> Members

        public ArithmeticValue<int> Add(ArithmeticValue<int> left, ArithmeticValue<int> right)
        {
            // Plain int arithmetic, so in the default unchecked context int.MaxValue + 1 wraps to
            // int.MinValue.
            return (int)left + (int)right;
        }

        public ArithmeticValue<int> Sub(ArithmeticValue<int> left, ArithmeticValue<int> right)
        {
            return (int)left - (int)right;
        }

        public ArithmeticValue<int> Zero
        {
            get { return 0; }
        }

        public ArithmeticValue<int> Mul(ArithmeticValue<int> left, ArithmeticValue<int> right)
        {
            return (int)left * (int)right;
        }

        public ArithmeticValue<int> Div(ArithmeticValue<int> left, ArithmeticValue<int> right)
        {
            // Truncates toward zero (-7 / 2 = -3) and throws DivideByZeroException when right is
            // 0.
            return (int)left / (int)right;
        }

        public ArithmeticValue<int> One
        {
            get { return 1; }
        }

        #endregion
    }

    #endregion

    #region FloatingArithmetics

    public struct FloatingArithmetic : IArithmetic<ArithmeticValue<double>>
    {
        public static void Register()
        {
            Arithmetics.Set(typeof(double), typeof(FloatingArithmetic));
        }
        #region IArithmetic<ArithmeticValue<double>> Members

        public ArithmeticValue<double> Add(ArithmeticValue<double> left, ArithmeticValue<double> right)
        {
            return (double)left + (double)right;
        }

        public ArithmeticValue<double> Sub(ArithmeticValue<double> left, ArithmeticValue<double> right)
        {
            return (double)left - (double)right;
        }

        public ArithmeticValue<double> Zero
        {
            get { return 0.0; }
        }

        public ArithmeticValue<double> Mul(ArithmeticValue<double> left, ArithmeticValue<double> right)
        {
            return (double)left * (double)right;
        }

        public ArithmeticValue<double> Div(ArithmeticValue<double> left, ArithmeticValue<double> right)
        {
            // Division by zero does not throw here: 1.0 / 0.0 gives positive infinity and 0.0 /
            // 0.0 gives NaN.
            return (double)left / (double)right;
        }

        public ArithmeticValue<double> One
        {
            get { return 1.0; }
        }

        #endregion
    }

    #endregion

    public interface IArithmeticValue<T>
    {
        IArithmetic<T> Arithmetic { get; }

    }
    /// <summary>
    /// Zero and One are the additive and multiplicative identities for T.
    /// </summary>
    public interface IArithmetic<T>
    {
        T Add(T left, T right);
        T Sub(T left, T right);
        T Zero { get; }
        T Mul(T left, T right);
        T Div(T left, T right);
        T One { get; }

    }

}
