// Stand-in for Prism's modules (Prism.Modularity, Prism.Mef.Modularity), written from the callers in 043 and 059.
using System;
using System.ComponentModel.Composition;

namespace Prism.Modularity
{
    /// <summary>
    /// A module: the shell calls Initialize once, after composition.
    /// </summary>
    public interface IModule
    {
        void Initialize();
    }
}

namespace Prism.Mef.Modularity
{
    /// <summary>
    /// Exports the module class as an <see cref="Prism.Modularity.IModule"/> for the shell's MEF container.
    /// </summary>
    [MetadataAttribute]
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public class ModuleExportAttribute : ExportAttribute
    {
        public ModuleExportAttribute(Type moduleType)
            : base(typeof(Prism.Modularity.IModule))
        {
            this.ModuleName = moduleType.Name;
        }

        public string ModuleName { get; }
    }
}
