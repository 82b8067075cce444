using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Reflection.Metadata;
using System.Reflection.Metadata.Ecma335;
using System.Reflection.PortableExecutable;
using System.Text.RegularExpressions;
using System.Xml.Linq;

namespace torneTec.Tests.SessionManagerGui
{
    /// <summary>
    /// WPF does not run under Mono, and a type derived from a WPF control can't even be loaded here: the views are
    /// read as XAML and as metadata of the built assemblies instead (what XAML needs to build an element, what a
    /// handler calls).
    /// </summary>
    internal static class CompiledViews
    {
        internal static readonly XNamespace Wpf = "http://schemas.microsoft.com/winfx/2006/xaml/presentation";

        private static readonly string bin = AppDomain.CurrentDomain.BaseDirectory;

        internal static XDocument Xaml(string path) => XDocument.Load(Path.GetFullPath(Path.Combine(bin, "../../../../..", path)));

        /// <summary>The property that the attribute's binding names, null where it binds nothing.</summary>
        internal static string BindingPath(XElement element, string attribute)
        {
            Match match = Regex.Match((string)element.Attribute(attribute) ?? string.Empty, @"^\{Binding\s+([^,}\s]+)");
            return match.Success ? match.Groups[1].Value : null;
        }

        /// <summary>The elements that name a type of the project (clr-namespace), by the type's full name.</summary>
        internal static IEnumerable<string> ProjectTypes(XDocument xaml) => xaml.Descendants()
            .Where(element => element.Name.NamespaceName.StartsWith("clr-namespace:"))
            .Select(element => element.Name.NamespaceName.Substring("clr-namespace:".Length).Split(';')[0] + "." + element.Name.LocalName);

        /// <summary>What XAML needs to create the element: a public constructor without parameters.</summary>
        internal static bool HasParameterlessConstructor(string assembly, string type) => Read(assembly, (pe, md) => Methods(md, type)
            .Any(method => md.GetString(method.Name) == ".ctor" && (method.Attributes & MethodAttributes.MemberAccessMask) == MethodAttributes.Public && ParameterCount(md, method) == 0));

        /// <summary>The methods (Type.Method) that the method calls or creates, from its IL.</summary>
        internal static List<string> Calls(string assembly, string type, string methodName) => Read(assembly, (pe, md) =>
        {
            MethodDefinition method = Methods(md, type).Single(candidate => md.GetString(candidate.Name) == methodName);
            byte[] il = pe.GetMethodBody(method.RelativeVirtualAddress).GetILBytes();
            var calls = new List<string>();
            for (int i = 0; i + 4 < il.Length; i++)
            {
                int token = BitConverter.ToInt32(il, i + 1);
                int row = token & 0xFFFFFF;
                if ((il[i] == 0x28 || il[i] == 0x6F || il[i] == 0x73) && row > 0)
                {
                    if (token >> 24 == 0x06 && row <= md.GetTableRowCount(TableIndex.MethodDef))
                    {
                        MethodDefinition called = md.GetMethodDefinition(MetadataTokens.MethodDefinitionHandle(row));
                        calls.Add(md.GetString(md.GetTypeDefinition(called.GetDeclaringType()).Name) + "." + md.GetString(called.Name));
                    }
                    else if (token >> 24 == 0x0A && row <= md.GetTableRowCount(TableIndex.MemberRef))
                    {
                        MemberReference called = md.GetMemberReference(MetadataTokens.MemberReferenceHandle(row));
                        string parent = called.Parent.Kind == HandleKind.TypeReference ? md.GetString(md.GetTypeReference((TypeReferenceHandle)called.Parent).Name) : string.Empty;
                        calls.Add(parent + "." + md.GetString(called.Name));
                    }
                }
            }

            return calls;
        });

        private static T Read<T>(string assembly, Func<PEReader, MetadataReader, T> read)
        {
            using (var pe = new PEReader(File.OpenRead(Path.Combine(bin, assembly))))
            {
                return read(pe, pe.GetMetadataReader());
            }
        }

        private static IEnumerable<MethodDefinition> Methods(MetadataReader md, string type) => md.GetTypeDefinition(md.TypeDefinitions
            .Single(handle => md.GetString(md.GetTypeDefinition(handle).Namespace) + "." + md.GetString(md.GetTypeDefinition(handle).Name) == type))
            .GetMethods().Select(md.GetMethodDefinition);

        private static int ParameterCount(MetadataReader md, MethodDefinition method)
        {
            BlobReader signature = md.GetBlobReader(method.Signature);
            signature.ReadSignatureHeader();
            return signature.ReadCompressedInteger();
        }
    }
}
