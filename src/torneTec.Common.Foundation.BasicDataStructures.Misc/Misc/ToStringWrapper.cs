namespace torneTec.Common.Foundation.BasicDataStructures.Misc
{
    /// <summary>A value shown under a text of its own; equal when the values are equal.</summary>
    public class ToStringWrapper<T>
    {
        public ToStringWrapper(T value, string text)
        {
            Value = value;
            Text = text;
        }

        public T Value { get; }

        public string Text { get; }

        public override string ToString()
        {
            return Text;
        }

        public override bool Equals(object obj)
        {
            var other = obj as ToStringWrapper<T>;
            return other != null && Equals(Value, other.Value);
        }

        public override int GetHashCode()
        {
            return Value == null ? 0 : Value.GetHashCode();
        }
    }
}
