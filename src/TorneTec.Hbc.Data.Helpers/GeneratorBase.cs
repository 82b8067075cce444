/*
 * Gives generators a shared frame in which only GenerateMultiple1 must be written. The public
 * Generate, GenerateMultiple, CanGenerateMultiple and GetGenerateMultipleRange replace a null
 * argument array with a one-null array and forward to the overridable methods ending in 1.
 * GenerateMultiple checks the count with CanGenerateMultiple1, which by default tests it against
 * GetGenerateMultipleRange1, before asking for the objects; Generate asks for one and takes the
 * first. A per-instance dictionary stores named extra information.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using torneTec.Common.Foundation.FundamentalTypes;

namespace TorneTec.Hbc.Data.Helpers.Generator
{
    /// <summary>
    /// Base of the generators: GenerateMultiple1 is to be written; the range and the check may be
    /// narrowed by overriding.
    /// </summary>
    public abstract class GeneratorBase<T> : IGenerator<T>
    {
        public abstract IEnumerable<T> GenerateMultiple1(int n, IList args);

        /// <summary>True when n lies in the range of GetGenerateMultipleRange1.</summary>
        public virtual Bool3 CanGenerateMultiple1(int n, IList args)
        {
            int min, max;
            GetGenerateMultipleRange1(out min, out max, args);
            // With the default range of 0 to int.MaxValue, every non-negative n passes; n = -1
            // fails.
            return new Bool3(n >= min && n <= max);
        }

        public virtual void GetGenerateMultipleRange1(out int min, out int max, IList args)
        {
            min = 0;
            max = int.MaxValue;
        }

        /// <summary>Generates one object; null when the arguments give none.</summary>
        public T Generate(params object[] args)
        {
            IEnumerable<T> results = GenerateMultiple(1, args);
            return results == null ? default(T) : results.FirstOrDefault();
        }

        public IEnumerable<T> GenerateMultiple(int n, params object[] args)
        {
            // A null params array becomes one null argument, so the methods ending in 1 never get
            // a null list.
            args = args ?? new object[] { null };
            if (CanGenerateMultiple1(n, args).IsFalse)
            {
                throw new AccessException("{0} cannot generate {1} objects.", this, n);
            }
            IEnumerable<T> results = GenerateMultiple1(n, args);
            // Copying into a list runs a lazy sequence from GenerateMultiple1 once, here, so its
            // exceptions surface in this call.
            return results == null ? null : results.ToList();
        }

        public Bool3 CanGenerateMultiple(int n, params object[] args)
        {
            return CanGenerateMultiple1(n, args ?? new object[] { null });
        }

        public void GetGenerateMultipleRange(out int min, out int max, params object[] args)
        {
            GetGenerateMultipleRange1(out min, out max, args ?? new object[] { null });
        }

        private readonly Dictionary<string, object> additionalInformation = new Dictionary<string, object>();

        /// <summary>The information stored under the name, or null.</summary>
        public virtual object AdditionalInformation(string name)
        {
            object v;
            additionalInformation.TryGetValue(name, out v);
            return v;
        }

        public virtual bool SetAdditionalInformation(string name, object v)
        {
            // Overwrites any value already stored under the name; a null name throws from the
            // dictionary.
            additionalInformation[name] = v;
            return true;
        }
    }
}
