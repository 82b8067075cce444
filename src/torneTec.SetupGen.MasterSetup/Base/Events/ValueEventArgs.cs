#region Using directives

using System;

#endregion

namespace torneTec.SetupGen.MasterSetup.Base.Events
{
    /// <summary>
    /// This class defines a EventArgs able to carry a value
    /// which is necessary cause some parameters will be passed with
    /// the InstallMsSetupSequence.
    /// </summary>
    public class ValueEventArgs : EventArgs
    {
      /// <summary>
      /// Set once in the constructor; the value may be null and is not checked.
      /// </summary>
      private readonly Object _value;

      /// <summary>
      /// Defines a ValuedEventArgs from EventArgs
      /// </summary>
      /// <param name="value">The value.</param>
      public ValueEventArgs(Object value)
      {
        _value = value;
      }

      public Object Value
      {
        get { return _value; }
      }
      
    }
}
