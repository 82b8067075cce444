/*
 * Reads messages from a DS1401-style board. It first writes the helper's MessageCounter and
 * ExceptionOffset into board properties, then turns common errors and golden-code boot notices
 * into messages. Finally it reads both properties back, so the next poll continues from there.
 * CheckError uses a shared IClibAccessManagement through a ClibAccessHelper and runs only while
 * Enabled, whereas CheckError2 takes an IClibPlatformAccess directly and does not check Enabled.
 * Unreachable boards and ClibAccessException messages go to errorBuffer as text.
 */
using torneTec.InterfaceDefinitions.PlatformManagement;
using torneTec.InterfaceDefinitions.PlatformManagement.ClibAccess;
using torneTec.PlatformManagement.Foundation.Utils;
using System;
using System.Collections.Generic;
using System.Linq;

namespace torneTec.PlatformManagement.MessageHandling
{
  public class DS1401MessageModuleHelper : MessageModuleHelper
  {
    /// <summary>
    /// gets a value indicating if the golden code message was already displayed
    /// once
    /// </summary>
    private bool goldenCodeMessageWasDisplayed;

    public DS1401MessageModuleHelper(int boardIndex, ConnectionType conType, IMessagePlatformInfo platformInfo)
      : base(boardIndex, conType, platformInfo)
    {

    }

    public override void CheckError(IClibAccessManagement clibAccess,
      ref IList<IPlatformMessage> messageBuffer,
      ref IList<object> errorBuffer)
    {
      // A disabled helper returns without adding anything, not even an error entry.
      if (this.Enabled)
      {
        using (var wrapper = new ClibAccessHelper(this.BoardIndex,
          this.ConnectionType,
          clibAccess))
        {
          // A missing platform access or an unplugged board produces one "unreachable" entry
          // naming the MessageAlias.
          if (wrapper.PlatformAccess != null && wrapper.PlatformAccess.GetPlugState())
          {
            try
            {
              // The stored counter and offset are written before checking, so the board reports
              // from where the previous poll stopped.
              wrapper.PlatformAccess.SetBoardProperty("MessageCounter", this.MessageCounter);
              wrapper.PlatformAccess.SetBoardProperty("ExceptionOffsetAddress", this.ExceptionOffset);

              var messages = this.CheckCommonErrors(wrapper.PlatformAccess, ref errorBuffer);
              foreach (var msg in messages)
              {
                var encMsg = this.CreateMessage(msg);
                messageBuffer.Add(encMsg);
              }

              // The fallback firmware notice is added at most once for each helper lifetime, and
              // only while a sink is attached to take it; an empty result, or no sink attached,
              // leaves the flag unset, so the check runs again on the next pass.
              if (!this.goldenCodeMessageWasDisplayed && MessageDispatcher.HasSinks)
              {
                var gmessages = wrapper.PlatformAccess.IsGoldenCodeBooted();
                if (gmessages.Any())
                {
                  goldenCodeMessageWasDisplayed = true;
                  foreach (var msg in gmessages)
                  {
                    var encMsg = this.CreateMessage(msg);
                    messageBuffer.Add(encMsg);
                  }
                }
              }

              // Read back after checking, so the next poll resumes past messages already reported.
              this.MessageCounter = Convert.ToUInt32(wrapper.PlatformAccess.GetBoardProperty("MessageCounter"));
              this.ExceptionOffset = Convert.ToUInt32(wrapper.PlatformAccess.GetBoardProperty("ExceptionOffsetAddress"));

            }
            catch (ClibAccessException ex)
            {
              errorBuffer.Add(ex.Message);
            }
          }
          else
          {

            errorBuffer.Add(string.Format("Platform {0} is unreachable", this.PlatformInfo.MessageAlias));
          }

        }
      }
    }

    /// <summary>
    /// Unlike CheckError, this ignores Enabled and adds golden-code notices on every call rather
    /// than once. A null platformAccess adds nothing.
    /// </summary>
    public override void CheckError2(ref IClibPlatformAccess platformAccess,
      ref IList<IPlatformMessage> messageBuffer,
      ref IList<object> errorBuffer)
    {
       /* platformAccess preferred because it can faster detect if platform is reachable/plugged */
      if (platformAccess != null)
      {
        // The try also covers GetPlugState, so a ClibAccessException there becomes an errorBuffer
        // entry.
        try
        {
          if (platformAccess != null && platformAccess.GetPlugState())
          {
            // When ResetCounter is set, 0 is written as the exception offset, while MessageCounter
            // is written unchanged.
            this.ExceptionOffset = this.ResetCounter ? 0 : this.ExceptionOffset;
            platformAccess.SetBoardProperty("MessageCounter", this.MessageCounter);
            platformAccess.SetBoardProperty("ExceptionOffsetAddress", this.ExceptionOffset);

            var messages = this.CheckCommonErrors(platformAccess, ref errorBuffer);
            foreach (var msg in messages)
            {
              var encMsg = this.CreateMessage(msg);
              messageBuffer.Add(encMsg);
            }

            var gmessages = platformAccess.IsGoldenCodeBooted();
            foreach (var msg in gmessages)
            {
              var encMsg = this.CreateMessage(msg);
              messageBuffer.Add(encMsg);
            }

            // The values read back replace the stored ones, including the offset that was zeroed
            // above.
            this.MessageCounter = Convert.ToUInt32(platformAccess.GetBoardProperty("MessageCounter"));
            this.ExceptionOffset = Convert.ToUInt32(platformAccess.GetBoardProperty("ExceptionOffsetAddress"));
          }
          else
          {

            errorBuffer.Add(string.Format("Platform {0} is unreachable", this.PlatformInfo.MessageAlias));
          }

        }
        catch (ClibAccessException ex)
        {
          errorBuffer.Add(ex.Message);
        }
      }
    }
  }
}
