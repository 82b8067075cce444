/*
 * A three-part version, year.subYear.increment, built from numbers or parsed from a dotted string.
 * Validate rejects unparsed or non-positive parts, and IsEqualOrNewerAs compares versions part by
 * part from left to right.
 */
using System;

namespace torneTec.Common.Help.HelpInstaller
{
   public class MasterHelpsetVersion
   {
      public int Year { get; private set; }
      public int SubYearNumber { get; private set; }
      public int Increment { get; private set; }

      public MasterHelpsetVersion(string masterHelpsetVersion)
      {
         Parse(masterHelpsetVersion);
      }

      public MasterHelpsetVersion(int year, int subYearNumber, int increment)
      {
         this.Year = year;
         this.SubYearNumber = subYearNumber;
         this.Increment = increment;
      }

      /// <summary>
      /// Parsing 2019.2.3 gives 2019, 2 and 3. Parts after the third are ignored, so
      /// 2017.2.1.version gives 2017, 2 and 1. Empty parts are dropped, so 2019..2.3 also parses. A
      /// null string, fewer than three parts or a non-number sets every part to -1.
      /// </summary>
      private void Parse(string masterHelpsetVersion)
      {
         try
         {
            string[] values = masterHelpsetVersion.Split(new char[] { '.' }, StringSplitOptions.RemoveEmptyEntries);
            this.Year = int.Parse(values[0]);
            this.SubYearNumber = int.Parse(values[1]);
            this.Increment = int.Parse(values[2]);
         }
         catch (Exception)
         {
            this.Year = -1;
            this.SubYearNumber = -1;
            this.Increment = -1;
         }
      }

      public bool Validate()
      {
         // Each part must be at least 1, so the -1 from a failed parse, or 0 from the numeric
         // constructor, makes the version invalid.
         if ((this.Year <= 0) || (this.Year >= int.MaxValue)) return false;
         if ((this.SubYearNumber <= 0) || (this.SubYearNumber >= int.MaxValue)) return false;
         if ((this.Increment <= 0) || (this.Increment >= int.MaxValue)) return false;

         return true;
      }

      /// <summary>
      /// Returns true when this version is at least the given one. For example, 2019.1.5 against
      /// 2018.9.9 is decided by the year alone.
      /// </summary>
      public bool IsEqualOrNewerAs(MasterHelpsetVersion version)
      {
         int otherYear = version.Year;
         int otherSubyearNumber = version.SubYearNumber;
         int otherIncrement = version.Increment;

         if (otherYear > this.Year) return false;
         if (this.Year > otherYear) return true;

         if (otherSubyearNumber > this.SubYearNumber) return false;
         if (this.SubYearNumber > otherSubyearNumber) return true;

         if (otherIncrement > this.Increment) return false;
         if (this.Increment > otherIncrement) return true;

         // It is only reached when all three parts are equal, so it returns true.
         return (otherYear == this.Year)
             && (otherSubyearNumber == this.SubYearNumber)
             && (otherIncrement == this.Increment);
      }

      public override string ToString()
      {
         return string.Format("{0}.{1}.{2}", this.Year, this.SubYearNumber, this.Increment);
      }
   }
}
