/*
 * Carries a success flag and optional message information for kernel operations, with shared
 * Success and Error instances that have no message.
 */
using System.Collections.Generic;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using torneTec.Common.Foundation.FundamentalTypes;

namespace TorneTec.Hbc.Data.Helpers.Misc
{
    /// <summary>The plain outcome of a kernel operation: succeeded or not, with an optional message.</summary>
    public class Result : IResult
    {
        public static readonly Result Success = new Result(true, null);

        public static readonly Result Error = new Result(false, null);

        private readonly bool succeeded;
        private readonly Triple<string, string, IList<Pair<string, object>>> messageInformation;

        public Result(bool succeeded, Triple<string, string, IList<Pair<string, object>>> messageInformation)
        {
            this.succeeded = succeeded;
            this.messageInformation = messageInformation;
        }

        public static Result Get(bool succeeded)
        {
            // Returns the shared instances, so a result from Get can be compared by reference; one
            // built with a message cannot, so test Succeeded instead.
            return succeeded ? Success : Error;
        }

        public bool Succeeded => succeeded;

        public Triple<string, string, IList<Pair<string, object>>> MessageInformation => messageInformation;

        public override string ToString()
        {
            // Only the flag is shown; the message information is left out.
            return succeeded ? "Success" : "Error";
        }
    }
}
