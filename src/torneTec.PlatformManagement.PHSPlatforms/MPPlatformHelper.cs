/*
 * Names the processors of a multiprocessor setup and verifies the setup as a whole.
 * MPPlatformHelper turns an index into MASTER, SLAVE or SLAVE_ plus a letter postfix made by
 * base-26 conversion. MPVerificationHelper expects its owner to be an IMPConfiguration. Board
 * detection for the setup is the AND of every member platform's detection result. Verification
 * first checks the setup itself, then hands each member to that member's own
 * PhsPlatformVerificationHelper inside a WarningMemberUnplugged message context.
 */
namespace torneTec.PlatformManagement.Platforms
{
	using System;
	using torneTec.PlatformManagement.PlatformObjects;
	using torneTec.InterfaceDefinitions.PlatformManagement;
	using torneTec.PlatformManagement.Foundation.Interfaces;
    using torneTec.Common.MessageHandler;
    using torneTec.Common.MessageHandler.MessageWrapper;
    using torneTec.PlatformManagement.PHSPlatforms.Messages;
    using torneTec.PlatformManagement.PlatformObjects.Utils;
    using System.Collections.Generic;
    using torneTec.InterfaceDefinitions.PlatformManagement.MPPlatformInterfaces;
    using torneTec.InterfaceDefinitions.PlatformManagement.ClibAccess;
    using torneTec.PlatformManagement.Foundation.Utils;
    using PlatformDetectionInfo = torneTec.PlatformManagement.PlatformObjects.Utils.DetectionInfo;
    using System.Linq;

    public static class MPPlatformHelper
	{
		/// <summary>
		/// Offset to get ascii upper case letters
		/// </summary>
		private const int Asci_A_Offset = 65;

		/// <summary>
		/// Creates default name of a platform object.
		/// </summary>
		/// <param name="value">nuber for creation the name</param>
		/// <returns>default name</returns>
		public static string CreateDefaultProcessorNameByIndex(int value)
		{			
			if(value == 0)
			{
				return "MASTER";
			}
			if(value == 1)
			{
				return "SLAVE";
			}
			if (value >= 2)
			{
				// Indexes from 2 upward are shifted down by one, so the single-letter postfixes
				// start at B (2 → 1 → "B"). Index 26 gives 25 → "Z".
				value = value-1;
				string name = GetPostfix(value);
				// Multi-letter postfixes get their first letter lowered by one. Example: index 27
				// → 26 → "BA" → "AA", so SLAVE_Z is followed by SLAVE_AA. Index 53 → 52 → "CA" →
				// "BA".
				if(name.Length > 1)
				{
					char[] w =name.ToCharArray();
					char c = (char)(w[0]-1);
					w[0] = c;
					name = new string(w);				
				}
				return "SLAVE_" + name;
			}
			// Only negative indexes reach here and get an empty name.
			return "";
		}

		//Get the name postfix for index > 25
		public static string GetPostfix(int value)
		{
			// Splits the value into base-26 digits, most significant first, through recursion.
			// Example: 28 → quotient 1, rest 2 → "B" + "C" = "BC".
			int quotient = value/26;
			int rest = value%26;
			if(quotient == 0)
			{
				return ConvertNrToDigit(rest);
			}
			return GetPostfix(quotient) + ConvertNrToDigit(rest);
		}

		//Convert number into char. (Ony from 0 to 25)
		public static string ConvertNrToDigit(int number)
		{
			string rValue = "";
			if(number >= 0 && number < 26)
			{
				// Maps 0..25 to 'A'..'Z' by adding the ASCII code of 'A'. Numbers outside that
				// range yield an empty string.
				rValue = new string((char)(number + Asci_A_Offset),1);
			}
			return rValue;
		}
    }

    class MPVerificationHelper : PlatformVerificationHelper
    {
        private IMessageWrapper messageWrapper;
        private IFeatureManager featureManager;

        public MPVerificationHelper(IPlatformObject owner, IMessageWrapper messageWrapper, bool autoSynchronize, IObjectFactory typeFactory, double timespan) : base(owner)
        {
            this.messageWrapper = messageWrapper;
            // featureManager is null when the factory does not implement IFeatureManager.
            this.featureManager = typeFactory as IFeatureManager;
        }

        public MPVerificationHelper(IPlatformObject owner, IMessageWrapper messageWrapper, IObjectFactory typeFactory, bool autoSynchronize) : base(owner)
        {
            this.messageWrapper = messageWrapper;
            this.featureManager = typeFactory as IFeatureManager;
        }

        public void CheckError(IDictionary<string, object> checkErrorInfo)
        {
            if (VerificationEnabled)
            {
                // The input is copied so that adding QuietMode leaves the caller's dictionary
                // unchanged. Dictionary.Add throws if the input already holds a QuietMode key.
                Dictionary<string, object> ccInfo = new Dictionary<string, object>(checkErrorInfo);// create copy of checkError info
                ccInfo.Add("QuietMode", true);
                IMPConfiguration config = OwnerPlatform as IMPConfiguration;
                // Each member must be a PhsBasePlatformNG, or the cast throws.
                foreach (IPlatformObject platform in config.Platforms)
                {
                    ((PhsBasePlatformNG)platform).CheckError(ccInfo);
                }
            }
        }
        new private PlatformDetectionInfo DetectBoard(IClibAccessManagement clibAccess, Func<bool> isCanceledGetter)
        {
            // The base result supplies the returned object. Detected is reset to true so that it
            // can become the AND over all members.
            PlatformDetectionInfo rValue = base.DetectBoard();
            IMPConfiguration config = OwnerPlatform as IMPConfiguration;
            rValue.Detected = true;
            foreach (BasePlatformNG platform in config.Platforms)
            {
                // On cancellation the loop stops and returns whatever has been combined so far.
                if (isCanceledGetter())
                    break;
                int cldBoardnr = (int)((IPlatformInformation)platform).GetPlatformInformation(PlatformInformation.CldBoardnr);
                ConnectionType ctType = (ConnectionType)((IPlatformInformation)platform).GetPlatformInformation(PlatformInformation.ConnectionType);
                // Each member gets its own clib helper, built from that member's board number and
                // connection type and disposed before the next member.
                using (ClibAccessHelper clibHelper = new ClibAccessHelper(cldBoardnr, ctType, clibAccess))
                {
                    PlatformDetectionInfo platformInfo = null;
                    // Members with verification disabled contribute their last stored detection
                    // result instead of a new probe.
                    if (platform.VerificationHelper.VerificationEnabled)
                    {
                        platformInfo = ((PhsPlatformVerificationHelper)platform.VerificationHelper).DetectBoard(clibHelper);
                    }
                    else
                    {
                        platformInfo = platform.VerificationHelper.LastDetectionInfo;
                    }
                    // One undetected member makes the whole setup undetected, so the later members
                    // are skipped.
                    rValue.Detected &= platformInfo.Detected;
                    if (!rValue.Detected)
                        break; // no sense in searching any more
                }
            }

            return rValue;
        }
        public void Verify(IClibAccessManagement clibAccess, Func<bool> isCanceledGetter)
        {
            if (VerificationEnabled && !isCanceledGetter())
            {
                // The detection state from before this run decides below which members are
                // verified again.
                bool oldDetected = LastDetectionInfo.Detected;
                var newDetectionInfo = DetectBoard(clibAccess, isCanceledGetter);
                if (!isCanceledGetter())
                {
                    this.Evaluate(newDetectionInfo);
                    this.OnVerified();
                    // This reduces to: detected now, or detected before this run. In that case
                    // every member with a PHS helper is verified. Otherwise only the members that
                    // are enabled and were last seen detected are checked.
                    if (LastDetectionInfo.Detected || (!LastDetectionInfo.Detected && oldDetected != false))
                    {
                        IMPConfiguration config = OwnerPlatform as IMPConfiguration;
                        if (!isCanceledGetter())
                        {
                            // Member verifications run inside one WarningMemberUnplugged context
                            // whose callback always returns false.
                            using (var mainContext = this.messageWrapper.CreateContext(new WarningMemberUnplugged(), true, (bool r, IContext c) => { return false; }))
                            {
                                foreach (BasePlatformNG platform in config.Platforms)
                                {
                                    // Returning here still disposes the message context, because
                                    // of the using block.
                                    if (isCanceledGetter())
                                        return;
                                    PhsPlatformVerificationHelper platformHelper = platform.VerificationHelper as PhsPlatformVerificationHelper;
                                    if (platformHelper != null)
                                    {
                                        platformHelper.Verify(clibAccess, isCanceledGetter);
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        if (!isCanceledGetter())
                        {
                            IMPConfiguration config = OwnerPlatform as IMPConfiguration;
                            using (var mainContext = this.messageWrapper.CreateContext(new WarningMemberUnplugged(), true, (bool r, IContext c) => { return false; }))
                            {
                                foreach (BasePlatformNG platform in config.Platforms)
                                {
                                    if (isCanceledGetter())
                                        return;
                                    PhsPlatformVerificationHelper platformHelper = platform.VerificationHelper as PhsPlatformVerificationHelper;
                                    if ((platformHelper != null) && platformHelper.VerificationEnabled && platformHelper.LastDetectionInfo.Detected)
                                    {
                                        platformHelper.Verify(clibAccess, isCanceledGetter);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        
        public override void Verify()
        {
            if (VerificationEnabled)
            {
                bool oldDetected = LastDetectionInfo.Detected;
                // Unlike the overload above, this version has no cancellation checks and relies on
                // the base class's own detection.
                base.Verify();
                if (LastDetectionInfo.Detected || (!LastDetectionInfo.Detected && oldDetected != false))
                {
                    // A lazy context is used here, where the cancellable overload creates its
                    // context directly.
                    using (var mainContext = this.messageWrapper.CreateLazyContext(new WarningMemberUnplugged()))
                    {
                        IMPConfiguration config = OwnerPlatform as IMPConfiguration;
                        foreach (BasePlatformNG platform in config.Platforms)
                        {
                            PhsPlatformVerificationHelper platformHelper = platform.VerificationHelper as PhsPlatformVerificationHelper;
                            if (platformHelper != null)
                            {
                                platformHelper.Verify();
                            }
                        }
                    }
                }
            }
        }
        public override PlatformDetectionInfo DetectBoard()
        {
            // Works the same way as the cancellable overload, without a clib helper or
            // cancellation.
            PlatformDetectionInfo rValue = base.DetectBoard();
            IMPConfiguration config = OwnerPlatform as IMPConfiguration;
            rValue.Detected = true;
            foreach (BasePlatformNG platform in config.Platforms)
            {
                PlatformDetectionInfo platformInfo = null;
                if (platform.VerificationHelper.VerificationEnabled)
                {
                    platformInfo = platform.VerificationHelper.DetectBoard();
                }
                else
                {
                    platformInfo = platform.VerificationHelper.LastDetectionInfo;
                }
                rValue.Detected &= platformInfo.Detected;
                // FactoryFPGADetected is the OR over the members checked so far. Members after the
                // first undetected one are not included, because of the break below.
                rValue.FactoryFPGADetected |= platformInfo.FactoryFPGADetected;
                if (!rValue.Detected)
                    break; // no sense in searching any more
            }            

            return rValue;
        }
    }
}
