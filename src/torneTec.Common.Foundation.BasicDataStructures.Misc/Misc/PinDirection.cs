using System;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using torneTec.Common.Foundation.BasicDataStructures.ITypeImpl;
using torneTec.Common.Foundation.BasicDataStructures.Function;

namespace torneTec.Common.Foundation.BasicDataStructures.Misc
{
    #region class PinDirection

    /// <summary>
    /// Class for indication the direction of a pin/port in the architecture oriented view of C2.
    /// </summary>
    /// <seealso cref="IPinDirection"/>
	public class PinDirection : IPinDirection
    {
        private static IPinDirection s_InDirection;
        private static IPinDirection s_OutDirection;
        private static IPinDirection s_InOutDirection;
        private static IPinDirection s_ReferenceDirection;
        private static IPinDirection s_UndefinedDirection;
        private static IFunction<IPinDirection, string> s_ToStringFunction;

        #region Static methods

        /// <summary>
        /// Registers a new IType with the specified name. 
        /// </summary>
        /// <param name="name">Name for the IType</param>
        public static void RegisterIType(string name)
        {
			   SimpleType nTSimple= new SimpleType();
			   nTSimple.StringToValueFunctor = new Functor<string, object>(
					delegate(string s)
					 {
                        // Matching is case-insensitive because the input is lowered before the
                        // switch.
                        s = s.ToLower();	// usually, values are stored as capitials
                        switch (s)
						{
							case "in":
								return InDirection;
							case"out":
								return OutDirection; 
							case "inout":
								return InOutDirection;
							case "reference":
								return ReferenceDirection;
							case "undefined" :
								return UndefinedDirection;
							// An unknown name gives null rather than UndefinedDirection.
							default: 
								return null;
						}
					 } );
			   // The registered type hands out the shared static instances, so change events are
			   // switched off for its values.
			   nTSimple.ChangedWrapper.IgnoreEventHandlers = true;		// value, cannot be changed

			   ITypeServicePoint.SetTypeForName(name, nTSimple);
        }

        /// <param name="direction">
        /// 1 -> IsIn
        /// 2 -> IsOut
        /// 4 -> IsReference
        /// 3 -> IsIn and IsOut (InOutDirection)
        /// 8 -> IsIn and IsOut (Bi-directional for compability with DOM)
        /// </param>
        public static IPinDirection Create(int direction)
        {
            var retVal = new PinDirection();
            switch (direction)
            {
                case 1:
                    retVal.IsIn = true;
                    break;
                case 2:
                    retVal.IsOut = true;
                    break;
                case 3:
                    retVal.IsIn = true;
                    retVal.IsOut = true;
                    break;
                case 4:
                    retVal.IsReference = true;
                    break;
                case 8: // bidirectional
                    retVal.IsIn = true;
                    retVal.IsOut = true;
                    break;
            }

            return retVal;
        }

        /// <summary>
        /// Clears the cached instances and the string function; the next getter call builds fresh
        /// defaults, so references kept from before no longer compare by reference with the new
        /// ones.
        /// </summary>
        public static void Reset()
        {
            InDirection = null;
            OutDirection = null;
            InOutDirection = null;
            ReferenceDirection = null;
            UndefinedDirection = null;
            ToStringFunctionStatic = null;
        }
        #endregion

        #region Public Static Attributes

        #region InDirection

        /// <summary>
        /// Pin direction Flags.In to show that the pin argument type is In
        /// </summary>
        public static IPinDirection InDirection
        {
            get
            {
                if (s_InDirection == null)
                {
                    s_InDirection = new PinDirection() { IsIn = true };
                }
                return s_InDirection;
            }
            // The setters replace the shared instance for every caller; setting null makes the
            // next get build a default again.
            set { s_InDirection = value; }
        }
        #endregion

        #region OutDirection

        /// <summary>
        /// Pin direction Flags.Out to show that the pin argument type is Out
        /// </summary>
        public static IPinDirection OutDirection
        {
            get
            {
                if (s_OutDirection == null)
                {
                    s_OutDirection = new PinDirection() { IsOut = true };
                }
                return s_OutDirection;
            }
            set { s_OutDirection = value; }
        }
        #endregion

        #region InOutDirection

        /// <summary>
        /// Pin direction used to show that the pin direction is In or Out
        /// </summary>
        public static IPinDirection InOutDirection
        {
            get
            {
                if (s_InOutDirection == null)
                {
                    s_InOutDirection = new PinDirection() { IsIn = true, IsOut = true };
                }
                return s_InOutDirection;
            }
            set { s_InOutDirection = value; }
        }
        #endregion

        #region ReferenceDirection

        /// <summary>
        /// Pin direction used to show that the pin direction is Reference
        /// </summary>
        public static IPinDirection ReferenceDirection
        {
            get
            {
                if (s_ReferenceDirection == null)
                {
                    s_ReferenceDirection = new PinDirection() { IsReference = true };
                }
                return s_ReferenceDirection;
            }
            set { s_ReferenceDirection = value; }
        }
        #endregion

        #region UndefinedDirection

        /// <summary>
        /// Pin direction used to show that the pin direction is Undefined
        /// </summary>
        public static IPinDirection UndefinedDirection
        {
            get
            {
                if (s_UndefinedDirection == null)
                {
                    // No flag set is what Undefined means here.
                    s_UndefinedDirection = new PinDirection(); // Is Undefined over default
                }
                return s_UndefinedDirection;
            }
            set { s_UndefinedDirection = value; }
        }

        /// <summary>
        /// Static, so changing it affects ToString for every PinDirection.
        /// </summary>
        public static IFunction<IPinDirection, string> ToStringFunctionStatic
        {
            get
            {
                if (s_ToStringFunction == null)
                {
                    s_ToStringFunction = new SimpleFunction<IPinDirection, string>(PinDirectionValiator.PinDirectionToString);
                }
                return s_ToStringFunction;
            }
            set { s_ToStringFunction = value; }
        }

        [Obsolete("Use ToStringFunctionStatic instead")]
        public IFunction<IPinDirection, string> ToStringFunction
        {
            get { return ToStringFunctionStatic; }
            set { ToStringFunctionStatic = value; }
        }

        #endregion
        #endregion UndefinedDirection

        #region Public instance Attributes

        #region IsIn

        private bool m_IsIn;

        public bool IsIn
        {
            get
            {
                return m_IsIn;
            }
            set
            {
                m_IsIn = value;
            }
        }
        #endregion

        #region IsOut

        private bool m_IsOut;

        public bool IsOut
        {
            get
            {
                return m_IsOut;
            }
            set
            {
                m_IsOut = value;
            }
        }
        #endregion

        #region IsBus

        private bool m_IsBus;

        public bool IsBus
        {
            get
            {
                return m_IsBus;
            }
            set
            {
                m_IsBus = value;
            }
        }
        #endregion

        #region IsPower

        private bool m_IsPower;

        public bool IsPower
        {
            get
            {
                return m_IsPower;
            }
            set
            {
                m_IsPower = value;
            }
        }
        #endregion

        #region IsReference

        private bool m_IsReference;

        public bool IsReference
        {
            get
            {
                return m_IsReference;
            }
            set
            {
                m_IsReference = value;
            }
        }
        #endregion

        #endregion

        #region Public instance methods

        #region Equals

        /// <summary>
        /// Checks with specified object whether it is an pin direction object and compares the flags of
        /// both objects.
        /// </summary>
        /// <param name="obj">Pin direction to compare</param>
        /// <returns>true if both objects equals else returns false</returns>
        public override bool Equals(object obj)
        {
            // Compares against any IPinDirection, not just this class, so two implementations with
            // the same five flags are equal.
            var pd = obj as IPinDirection;
            if (pd == null)
            {
                return false;
            }
            return (IsIn == pd.IsIn && IsOut == pd.IsOut && IsBus == pd.IsBus && IsPower == pd.IsPower &&
                    IsReference == pd.IsReference);
        }

        #endregion

        #region Operator ==

        /// <summary>
        /// Overloading the == operator.
        /// </summary>
        /// <param name="pD1">Pin direction variable to test equality</param>
        /// <param name="pD2">Pin direction variable to test equality</param>
        /// <returns>true if both objects are equal else returns false </returns>
        public static bool operator ==(PinDirection pD1, PinDirection pD2)
        {
            if (ReferenceEquals(pD1, pD2))
            {
                return true;
            }

            // Only pD1 needs a null check; a null pD2 makes Equals return false.
            if (ReferenceEquals(pD1, null))
            {
                return false;
            }

            return pD1.Equals(pD2);
        }
        #endregion

        #region Operator !=

        /// <summary>
        /// Overloading the != operator.
        /// </summary>
        /// <param name="nT1">Pin direction variable to test inequality</param>
        /// <param name="nT2">Pin direction variable to test inequality</param>
        /// <returns>true if both objects are not equal else returns false </returns>
        public static bool operator !=(PinDirection nT1, PinDirection nT2)
        {
            return !(nT1 == nT2);
        }
        #endregion

        #region GetHashCode

        /// <summary>
        /// Each flag takes its own bit (1, 2, 4, 8, 16), so flag combinations that are Equal give
        /// the same hash, e.g. In+Out gives 3.
        /// </summary>
        public override int GetHashCode()
        {
            int retVal = 0;
            if (IsIn)
                retVal++;
            if (IsOut)
                retVal = retVal + 2;
            if (IsBus)
                retVal = retVal + 4;
            if (IsPower)
                retVal = retVal + 8;
            if (IsReference)
                retVal = retVal + 16;
            return retVal;
        }
        #endregion

        #region ToString

        public override string ToString()
        {
            return ToStringFunctionStatic.Apply(this);
        }
        #endregion
        #endregion
    }
    #endregion class PinDirection
}
