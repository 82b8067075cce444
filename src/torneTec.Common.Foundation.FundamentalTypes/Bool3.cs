using System;
using System.ComponentModel;
using System.Linq;

namespace torneTec.Common.Foundation.FundamentalTypes
{
    /// <summary>
    /// Implements a 3-state hybrid boolean type which can have also an unknown/undefined state.
    /// </summary>
    [TypeConverter(typeof(Bool3Converter))]
    public struct Bool3
    {
        /// <summary>
        /// The numeric order False, Unknown, True is what lets &amp; take the minimum and | take
        /// the maximum; reordering the members breaks both operators.
        /// </summary>
        public enum BoolValues
        {
            IsFalse = 0,
            IsUnknown,
            IsTrue
        };

        /// <summary>
        /// A default-initialized Bool3 holds 0, which is IsFalse, not IsUnknown.
        /// </summary>
        private readonly BoolValues m_Bool;

        /// <summary>
        /// Static constant value with 3 state value True.
        /// </summary>
        public static readonly Bool3 True = new Bool3(true);

        /// <summary>
        /// Static constant value with 3 state value Unknown.
        /// </summary>
        public static readonly Bool3 Unknown = new Bool3(BoolValues.IsUnknown);

        /// <summary>
        /// Static constant value with 3 state value False.
        /// </summary>
        public static readonly Bool3 False = new Bool3(false);

        /// <summary>
        /// Constructor from a boolean input.
        /// </summary>
        /// <param name="b">Boolean input</param>
        public Bool3(bool b)
        {
            if (b)
                m_Bool = BoolValues.IsTrue;
            else
                m_Bool = BoolValues.IsFalse;
        }

        /// <summary>
        /// Constructor from a boolean input.
        /// </summary>
        /// <param name="b">Boolean input</param>
        public Bool3(BoolValues b)
        {
            // Any enum value is accepted, including casts outside the three members; such a value
            // is neither true, false nor unknown by the Is properties.
            this.m_Bool = b;
        }

        /// <summary>
        /// Constructor for 3-state input (might be null).
        /// </summary>
        /// <param name="b">Boolean input</param>
        public Bool3(bool? b)
        {
            if (b.HasValue)
            {
                if (b.Value)
                    m_Bool = BoolValues.IsTrue;
                else
                    m_Bool = BoolValues.IsFalse;
            }
            else
                m_Bool = BoolValues.IsUnknown;
        }

        /// <summary>
        /// Determines if the value of the instance is "False".
        /// </summary>
        public bool IsFalse { get { return this.m_Bool == BoolValues.IsFalse; } }

        /// <summary>
        /// Determines if the value of the instance is "Unknown".
        /// </summary>
        public bool IsUnknown { get { return this.m_Bool == BoolValues.IsUnknown; } }

        /// <summary>
        /// Determines if the value of the instance is "True".
        /// </summary>
        public bool IsTrue { get { return this.m_Bool == BoolValues.IsTrue; } }

        /// <summary>
        /// Compares the current instance with another object of Bool3.
        /// </summary>
        /// <param name="obj">Bool3 object as right operand.</param>
        /// <returns>Returns true if the condition is satisfied.</returns>
        public override bool Equals(object obj)
        {
            // An exact type check, so a boxed Bool3 matches but a bool does not.
            if (obj == null || obj.GetType() != typeof(Bool3))
                return false;

            Bool3 v = (Bool3)obj;

            return this == v;
        }


        /// <summary>
        /// Gets the corresponding hash code of the instance.
        /// </summary>
        /// <returns>Hash code as integer.</returns>
        public override int GetHashCode()
        {
            return this.m_Bool.GetHashCode();
        }

        /// <summary>
        /// Converts the value of the instance to string.
        /// </summary>
        /// <returns>Returns the string representation of the value of the instance.</returns>
        public override string ToString()
        {
            // These texts are the form TryParse accepts back, so both must change together.
            if(this.IsTrue)
                return "Bool3(true)";
            if (this.IsFalse)
                return "Bool3(false)";
            else
                return "Bool3(unknown)";
        }

        /// <summary>
        /// Defines an implicit conversion from Bool3 to a boolean value.
        /// </summary>
        /// <param name="b">Bool3 as input.</param>
        /// <returns>Boolean value.</returns>
        [Obsolete("Avoid. Risky implicit operator implementation. Exception in case of Bool3.Unkown.")]
        public static implicit operator bool(Bool3 b) 
        {
            // Only False and True convert; Unknown throws, which is why the operator is marked
            // obsolete.
            switch(b.m_Bool)
            {
                case BoolValues.IsFalse:
                    return false;
                case BoolValues.IsTrue:
                    return true;
                default:
                    throw new InvalidOperationException("Cannot convert Bool3 in state Unknown to bool");
            }
        }

        /// <summary>
        /// Defines the equality operation for two instances of Bool3.
        /// </summary>
        /// <param name="b1">Left operand as instance of Bool3.</param>
        /// <param name="b2">Right operand as instance of Bool3.</param>
        /// <returns>Returns true if the condition is satisfied.</returns>
        public static bool operator ==(Bool3 b1, Bool3 b2)
        {
            return b1.m_Bool == b2.m_Bool;
        }

        /// <summary>
        /// Defines the inequality operation for two instance of Bool3.
        /// </summary>
        /// <param name="b1">Left operand as instance of Bool3.</param>
        /// <param name="b2">Right operand as instance of Bool3.</param>
        /// <returns>Returns true if the condition is satisfied.</returns>
        public static bool operator !=(Bool3 b1, Bool3 b2)
        {
            return ! (b1 == b2);
        }

        /// <summary>
        /// Defines the negation of an Bool3 value.
        /// </summary>
        /// <param name="b">Bool3 operand.</param>
        /// <returns>Bool3 result.</returns>
        public static Bool3 operator !(Bool3 b)
        {
            // Unknown stays Unknown under negation.
            switch(b.m_Bool)
            {
                case BoolValues.IsFalse:
                    return new Bool3(BoolValues.IsTrue);
                case BoolValues.IsTrue:
                    return new Bool3(BoolValues.IsFalse);
                default:
                    return b;
            }
        }

        /// <summary>
        /// Defines the AND operation for two instances of Bool3.
        /// </summary>
        /// <param name="b1">Left operand as instance of Bool3.</param>
        /// <param name="b2">Right operand as instance of Bool3.</param>
        /// <returns>Instance of Bool3</returns>
        public static Bool3 operator &(Bool3 b1, Bool3 b2)
        {
            // Kleene AND via minimum: False & Unknown = False, True & Unknown = Unknown.
            return new Bool3((BoolValues)Math.Min((int)b1.m_Bool, (int)b2.m_Bool));
        }

        /// <summary>
        /// Defines the OR operation for two instances of Bool3.
        /// </summary>
        /// <param name="b1">Left operand as instance of Bool3.</param>
        /// <param name="b2">Right operand as instance of Bool3.</param>
        /// <returns>Instance of Bool3.</returns>
        public static Bool3 operator |(Bool3 b1, Bool3 b2)
        {
            // Kleene OR via maximum: True | Unknown = True, False | Unknown = Unknown.
            return new Bool3((BoolValues)Math.Max((int)b1.m_Bool, (int)b2.m_Bool));
        }

        /// <summary>
        /// Converts a text value into an instance of Bool3.
        /// </summary>
        /// <param name="s">The text value.</param>
        /// <param name="value">When this method returns, contains an Bool3.</param>
        /// <returns>If the conversion succeeded returns true.</returns>
        public static bool TryParse(string s, out Bool3 value)
        {
            // Strips the "Bool3(...)" wrapper produced by ToString, then parses the inner text;
            // bare "true", "false" or "unknown" are accepted as well.
            string strBegin = "Bool3(";

            // A null s throws here, and an empty s throws at the index check.
            if (s.StartsWith(strBegin) && s[s.Length - 1] == ')')
            {
                s = s.Substring(strBegin.Length);
                // Math.Max guards against a negative length, although the StartsWith and ')'
                // checks already ensure at least one character remains.
                s = s.Substring(0, Math.Max(s.Length - 1, 0));
            }
            bool b;
            // bool.TryParse ignores case and surrounding whitespace, so "TRUE" and " false "
            // succeed.
            if (bool.TryParse(s, out b))
            {
                value = new Bool3(b);
                return true;
            }

            // Culture-sensitive lowering; only the exact text "unknown" after lowering matches.
            s = s.ToLower();
            if(s == "unknown")
            {
                value = Bool3.Unknown;
                return true;
            }

            // On failure the out value is Unknown, which the caller cannot tell apart from a
            // successful "unknown" except by the return value.
            value = Bool3.Unknown;
            return false;
        }

        /// <summary>
        /// Converts a text value into an instance of Bool3.
        /// </summary>
        /// <param name="s">The text value.</param>
        /// <returns>Returns an Bool3.</returns>
        public static Bool3 Parse(string s)
        {
            Bool3 result;
            if (Bool3.TryParse(s, out result))
                return result;
            // Throws the base Exception type, so callers cannot catch a narrower exception.
            throw new Exception("Cannot convert string to Bool3 (" + s + ")");
        }

    }
}
