namespace torneTec.PlatformManagement.Automation.Internal
{
		using System;

		using System.Runtime.CompilerServices;
		using System.Runtime.InteropServices;
		using System.ComponentModel;
		using System.Collections;
		using torneTec.Common.Types.InterfaceGenerator;

		/// <summary> IPmPlatformsInternal Interface </summary>
		[ComVisible(false)]
		[InterfaceDeclarationAttribute("torneTec.PlatformManagement.Automation",
			"IPmPlatforms",
			ComInterfaceType.InterfaceIsIDispatch)]
		[Description("IPmPlatformsInternal Interface")]
		public interface IPmPlatformsInternal
		{
			/// <summary>
			/// Returns the number of platforms in the collection.
			/// </summary>
			int Count { [Description("Returns the number of platforms in the collection.")] get; }

			/// <summary>
			/// property _NewEnum
			/// </summary>
            [Description("property _NewEnum")]
            IEnumerator GetEnumerator();

			/// <summary>
			/// Removes a platform from the collection.
			/// </summary>
			[Description("Removes a platform from the collection.")]
			[torneTec.Common.Types.Automation.MemberAccess(
				"torneTec.PlatformManagement.Automation.ConfigurationAllowed")]
			void Remove(object Index);

			/// <summary>
			/// Remove all platforms from the collection.
			/// </summary>
			[Description("Remove all platforms from the collection.")]
			[torneTec.Common.Types.Automation.MemberAccess(
				"torneTec.PlatformManagement.Automation.ConfigurationAllowed")]
			bool RemoveAll();

			/// <summary>
			/// Creates a new platform of specified type and adds the new platform to the collection.
			/// </summary>
			[Description("Creates a new platform of specified type and adds the new platform to the collection.")]
			[torneTec.Common.Types.Automation.MemberAccess(
				"torneTec.PlatformManagement.Automation.ConfigurationAllowed")]
			[return: MarshalAs(UnmanagedType.IDispatch)]
			object Add(PlatformManagement.Automation.PlatformType PlatformType);

			/// <summary>
			/// Creates a new platform of specified type and adds the new platform to the collection.
			/// </summary>
			[Description("Creates a new platform of specified type and adds the new platform to the collection.")]
			[torneTec.Common.Types.Automation.MemberAccess(
				"torneTec.PlatformManagement.Automation.ConfigurationAllowed")]
			[return: MarshalAs(UnmanagedType.IDispatch)]
			object AddWithCustomName(PlatformManagement.Automation.PlatformType PlatformType, string PlatformName);

			/// <summary>
			/// Returns the platform from the collection specified by the index.
			/// </summary>
			[Description("Returns the platform from the collection specified by the index.")]
			[return: MarshalAs(UnmanagedType.IDispatch)]
			object Item(object Index);

			/// <summary>
			/// Checks whether a platform exists in the platforms collection.
			/// </summary>
			[Description("Checks whether a platform exists in the platforms collection.")]
			bool Contains(object Index);

			/// <summary>
			/// Adds an existing platform to this platforms collection, e.g., a project-global platform, to the active experiment.
			/// </summary>
			[Description("Adds an existing platform to this platforms collection, e.g., a project-global platform, to the active experiment.")]
			[torneTec.Common.Types.Automation.MemberAccess(
				"torneTec.PlatformManagement.Automation.ConfigurationAllowed")]
			bool AddProjectPlatform(object Index);

			/// <summary>
			/// Adds an existing platform to this platforms collection, e.g., a project-global platform, to the active experiment.
			/// </summary>
			[Description("Adds an existing platform to this platforms collection, e.g., a project-global platform, to the active experiment.")]
			[torneTec.Common.Types.Automation.MemberAccess(
				"torneTec.PlatformManagement.Automation.ConfigurationAllowed")]
			bool AddExistingPlatform(object Index);

			/// <summary>
			/// Returns true if platform exist.
			/// </summary>
			[Description("Returns true if platform exist.")]
			[torneTec.Common.Types.Automation.MemberAccess(
				"torneTec.PlatformManagement.Automation.ConfigurationAllowed")]
			bool AddExistingWithCustomName(object Index, string PlatformName);

			/// <summary>
			/// Renames an existing platform/device..
			/// </summary>
			[Description("Renames an existing platform/device..")]
			[torneTec.Common.Types.Automation.MemberAccess(
				"torneTec.PlatformManagement.Automation.ConfigurationAllowed")]
			void Rename(object Index, string NewPlatformName);
		}
}
