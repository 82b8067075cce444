using torneTec.Common.Foundation.FundamentalTypes;
using torneTec.Common.Foundation.BasicDataStructures.Containers.SetDecorators;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;

namespace torneTec.Common.PropertyTreeView
{
	/// <summary>
	/// This class contains all settings of the PropertyTreeView namespace.
	/// </summary>
	public static class Settings
	{
		#region Static members

		/// <summary>
		/// This Functor is used to deliver for several Properties a common result. In effect this is relevant for the column under ~single type mode.
		/// </summary>
		internal static Functor<IReadSet<IType>, IType> combineITypesFunctor;

		/// <summary>
		/// This Functor is used to decide how to order a specific property value among the property values to a set of constraints.
		/// </summary>
		internal static Functor<Pair<IType, object>, Pair<IType, object>, bool> compareITypesFunctor;

		#endregion Static members

		#region Methods

		/// <summary>
		/// This Functor is used to deliver for several Properties a common result. In effect this is relevant for the column under ~single type mode.
		/// </summary>
		/// <param name="f">
		/// The Functor as Input.
		/// </param>
		public static void SetCombineITypesFunctor(Functor<IReadSet<IType>, IType> f)
		{ combineITypesFunctor = f; }

		/// <summary>
		/// This Functor is used to decide how to order a specific property value among the property values to a set of constraints.
		/// </summary>
		/// <param name="f">
		/// The Functor as Input.
		/// </param>
		public static void SetCompareITypesFunctor(Functor<Pair<IType, object>, Pair<IType, object>, bool> f)
		{ compareITypesFunctor = f; }

		#endregion Methods
	}
}
