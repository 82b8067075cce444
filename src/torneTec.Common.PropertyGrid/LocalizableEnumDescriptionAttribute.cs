using System;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Resources;

namespace torneTec.Common.PropertyGrid
{
    /// <summary>
    /// The description of an enum member, read from the string resource <c>id</c> of the resources
    /// <c>resourceBaseName</c> in the named assembly; where no loaded assembly has that name, the
    /// library that holds this attribute is asked. Falls back to the id.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class LocalizableEnumDescriptionAttribute : DescriptionAttribute
    {
        private readonly string resourceBaseName;

        private readonly string assemblyName;

        private bool localized;

        public LocalizableEnumDescriptionAttribute(string id, string resourceBaseName, string assemblyName) : base(id)
        {
            Id = id;
            this.resourceBaseName = resourceBaseName;
            this.assemblyName = assemblyName;
        }

        public string Id { get; }

        public override string Description
        {
            get
            {
                if (!localized)
                {
                    localized = true;
                    var assembly = AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(a => a.GetName().Name == assemblyName)
                        ?? typeof(LocalizableEnumDescriptionAttribute).Assembly;
                    try
                    {
                        DescriptionValue = new ResourceManager(resourceBaseName, assembly).GetString(Id) ?? Id;
                    }
                    catch (MissingManifestResourceException)
                    {
                    }
                }
                return DescriptionValue;
            }
        }
    }
}
