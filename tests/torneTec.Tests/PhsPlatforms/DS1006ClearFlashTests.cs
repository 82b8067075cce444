/*
 * Calls the private PrepareForClearFlashStep of DS1006Platform through reflection, with a board
 * that records its lock calls and a loader whose check-loop start throws. The test then checks
 * that the error surfaces and that the unlock still happened after the lock.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using torneTec.InterfaceDefinitions.PlatformManagement.ClibAccess;
using torneTec.PlatformManagement.Platforms;
using Xunit;

namespace torneTec.Tests.PhsPlatforms
{
    /// <summary>
    /// 051's DS1006 platform preparing to clear its flash: the board that it locks for the hardware
    /// check loop is unlocked again, also when the loop fails to start.
    /// </summary>
    public class DS1006ClearFlashTests
    {
        /// <summary>
        /// Only the three lock methods record a call. Every other member throws
        /// NotSupportedException, so the step fails if it uses any of them.
        /// </summary>
        private sealed class Board : IClibAccess
        {
            public readonly List<string> Calls = new List<string>();

            public void LockBoard() => Calls.Add("lock");

            public void UnlockBoard() => Calls.Add("unlock");

            public void UnlockProgram() => Calls.Add("unlock program");

            public void ResetDSP() => throw new NotSupportedException();

            public int IsRunning() => throw new NotSupportedException();

            public string GetDspApp(out string path) => throw new NotSupportedException();

            public void SetDSPApp(string dspFile, string path) => throw new NotSupportedException();

            public void StoreEEPROMContents() => throw new NotSupportedException();
        }

        /// <summary>
        /// InitLoader succeeds, so the step reaches StartHardwareCheckLoop, which throws a
        /// BoardNotFound ClibAccessException.
        /// </summary>
        private sealed class FailingLoader : IPNGLoader
        {
            public bool StartAfterLoad { get; set; }

            public bool InitLoader(Func<IClibAccess> clibAccessGetter) => true;

            public bool LoadApplication(string applicationFullPath, bool toFlash) => throw new NotSupportedException();

            public bool StartHardwareCheckLoop() => throw new ClibAccessException(DspError.BoardNotFound, "The board is not plugged.");

            public bool ClearFlash(params string[] areas) => throw new NotSupportedException();
        }

        [Fact]
        public void PrepareForClearFlash_WhenTheCheckLoopFailsToStart_UnlocksTheBoard()
        {
            var board = new Board();
            MethodInfo prepare = typeof(DS1006Platform).GetMethod("PrepareForClearFlashStep", BindingFlags.Instance | BindingFlags.NonPublic);

            // MethodInfo.Invoke wraps any exception thrown by the invoked method in a
            // TargetInvocationException, which is why the next line checks the inner exception. If
            // the method is not found, prepare is null and the test fails.
            var thrown = Assert.Throws<TargetInvocationException>(() => prepare.Invoke(new DS1006Platform(), new object[] { board, new FailingLoader() }));

            Assert.IsType<ClibAccessException>(thrown.InnerException);
            // The exact sequence is required: the program unlock comes first, then the board lock,
            // then the board unlock despite the throw. A missing or extra call breaks the
            // equality.
            Assert.Equal(new[] { "unlock program", "lock", "unlock" }, board.Calls);
        }
    }
}
