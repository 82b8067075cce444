using System;
namespace torneTec.Common.OffsetCalculatorAdapter
{
	/// <summary>
	/// Calculates the memory layout of a data structure
	/// </summary>
	public class OffsetCalculator : IDisposable
	{
		/// <summary>
		/// Native calculator owned by this wrapper; null once disposed.
		/// </summary>
		private unsafe torneTec.Common.OffsetCalculator.OffsetCalculator* _pOffsetCalculator;

		private unsafe void DisposeOffsetCalculator()
		{

			// Works on a local copy so the field can be cleared after the native object is
			// finalized and deleted.
			var pLocalOffsetCalculator = _pOffsetCalculator;

			if (pLocalOffsetCalculator != null)
			{
				Module1.Finalize(pLocalOffsetCalculator);
				// Finalize must run before delete, while the native object is still alive.
				Module1.delete(pLocalOffsetCalculator, 8ul);
			}

			// Cleared so a second Dispose call finds null and skips the native release.
			_pOffsetCalculator = null;
		}

		/// <summary>
		/// Function that gets called by the destructor/finalizer of the <c>OffsetCalculator</c> class to finish any cleanup.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
				DisposeOffsetCalculator();
		}

		/// <summary>
		/// Releases all resources of the package.
		/// </summary>
		/// <remarks>
		/// This method is part of the public API.
		/// </remarks>
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
	}
}
