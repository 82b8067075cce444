/*
 * Turns model configuration XML in the "urn:torneTec:Hbc:Data" namespace into model parts, entity
 * types, properties, entity type sets and relations in the data kernel. A Read call first indexes
 * the XML elements into dictionaries by tag. GetEntityTypeInfo and Configure then work from those
 * dictionaries, so they need a prior Read(IEnumerable<TextReader>). Configure builds the kernel
 * objects through generators taken from the kernel's data aspect, in an order where each object
 * exists before anything refers to it. The second Read overload only reports names and model parts
 * to callbacks. Helper classes read attributes, map multiplicity strings and supply fixed bool
 * sequences.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.Contracts;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using TorneTec.Hbc.Data;
using torneTec.Common.AssemblyLoader;
using torneTec.Common.DataFramework.DataKernelBase.RelationAccessors;
using torneTec.Common.Foundation.BasicDataStructures.Misc;
using torneTec.Common.Foundation.FundamentalTypes;

namespace torneTec.Common.DataFramework.DataKernelBase
{
  using static MultiplicityString;

  public sealed class ConfigReader
  {
    /// <summary>
    /// Looks up every generator and accessor by name once, so the Generate and accessor calls below
    /// all work through these fields.
    /// </summary>
    public ConfigReader(Access kernel)
    {
      this.kernel = kernel;
      this.propSets = new Dictionary<string, XElement>();

      this.entityTypeGen = this.kernel.DataAspect.GetGenerator<IObjectBase>("EntityType");
      this.propertyGen = this.kernel.DataAspect.GetGenerator<IObjectBase>("Property");
      this.entityTypeSetGen = this.kernel.DataAspect.GetGenerator<IObjectBase>("EntityTypeSet");
      this.relationGen = this.kernel.DataAspect.GetGenerator<IObjectBase>("Relation");
      this.versionAcc = this.kernel.DataAspect.GetDataAccessor<double>("Version");
      this.subEntityTypeSetsRel = this.kernel.DataAspect.GetRelationAccessor("SubEntityTypeSets");
      this.initialVersionAcc = this.kernel.DataAspect.GetDataAccessor<double>("InitialVersion");
      this.modelPartGen = this.kernel.DataAspect.GetGenerator<IObjectBase>("ModelPart");
      modelPartsCache = new Dictionary<string, IObjectBase>();
      entityTypes = new Dictionary<string, IObjectBase>();
      entityTypeSets = new Dictionary<string, IObjectBase>();
      // Entity types are versioned by the "Version" value of their model part, while relations
      // always get positive infinity; both delegates ignore the name argument.
      getVersionForEntityTypeToBeGenerated = (_, modelPart) => versionAcc.GetValue(modelPart);
      getVersionForRelationToBeGenerated = (_, __) => Double.PositiveInfinity;
    }

    /// <exception cref="TypeLoadException">Failed to load one of the required types.</exception>
    /// <exception cref="FormatException">The configuration file was corrupt or invalid.</exception>
    /// <exception cref="ArgumentNullException">
    /// <paramref name="configReaders"/> is a null reference.</exception>
    public void Read(IEnumerable<TextReader> configReaders)
    {
      // Each call replaces these maps, so only the most recent set of readers counts; propSets is
      // not reset here because the constructor creates it.
      modelParts = new Dictionary<string, XElement>();
      types = new Dictionary<XElement, string>();
      relations = new Dictionary<XElement, string>();
      typeSets = new Dictionary<string, XElement>();
      typeSetExtensions = new Dictionary<string, List<XElement>>();
      typeProps = new Dictionary<string, HashSet<Pair<string, Type>>>();
      scalarPropTypes = new HashSet<Type>();
      collectionPropTypes = new HashSet<Type>();

      var modelPartExtensions = new HashSet<string>();

      foreach (var configReader in configReaders)
      {
        // Descendants walks every depth in document order, so a tag is indexed wherever it is
        // nested, and a ModelPartDefinition is seen before its own children; Dictionary.Add throws
        // ArgumentException if a name repeats across all the readers.
        var elements = XDocument.Load(configReader).Descendants();

        foreach (var element in elements)
        {
          if (element.Name == Namespace + "ModelPartDefinition")
            modelParts.Add(element.GetAttr("name"), element);
          else if (element.Name == Namespace + "ModelPartExtension")
            modelPartExtensions.Add(element.GetAttr("name"));
          else if (element.Name == Namespace + "EntityType")
            types.Add(element, GetAssociatedModelPartName(element));
          else if (element.Name == Namespace + "Relation" || element.Name == Namespace + "RelationPair")
            relations.Add(element, GetAssociatedModelPartName(element));
          else if (element.Name == Namespace + "EntityTypeSet")
            typeSets.Add(element.GetAttr("name"), element);
          else if (element.Name == Namespace + "EntityTypeSetExtension")
          {
            // Extensions are collected per set name across all files, in reading order, because
            // one set may be extended several times.
            List<XElement> extensions;
            string name = element.GetAttr("name");
            if (!typeSetExtensions.TryGetValue(name, out extensions))
            {
              extensions = new List<XElement>();
              typeSetExtensions.Add(name, extensions);
            }
            extensions.Add(element);
          }
          else if (element.Name == Namespace + "PropertySet")
            propSets.Add(element.GetAttr("name"), element);
        }
      }
    }

    /// <exception cref="FormatException">The configuration file was corrupt or invalid.</exception>
    /// <exception cref="InitializationException">An error ocurred while initializing the data kernel.</exception>
    [Pure]
    public IEnumerable<Triple<string /* name */, double /* version */, IEnumerable<Pair<string /* name */, Type>>>>
      GetEntityTypeInfo()
    {
      // Lazy iterator: the model part lookup, the version parse and the property resolution run
      // only as the caller enumerates, so their exceptions surface then.
      foreach (var type in types)
      {
        var typeElement = type.Key;
        string name = typeElement.GetAttr("name");

        XElement modelPartElement;
        if (!modelParts.TryGetValue(type.Value, out modelPartElement))
          throw new InitializationException("Unable to resolve model part id '" + type.Value + "'; no corresponding 'ModelPartDefinition'-tag was found.");

        // A type's version is its model part's "version" attribute, parsed with
        // Configuration.Format rather than the current culture.
        double version = Convert.ToDouble(modelPartElement.GetAttr("version"), Configuration.Format);
        yield return FTuple.Get<string, double, IEnumerable<Pair<string, Type>>>(name, version, GetTypeProps(typeElement));
      }
    }

    /// <summary>
    /// Walks up the ancestors to the nearest ModelPartDefinition or ModelPartExtension and returns
    /// its name; content outside any model part falls back to a shared "default" part.
    /// </summary>
    private string GetAssociatedModelPartName(XElement contentElement)
    {
      XElement parent = contentElement.Parent;
      while (parent.Name != Namespace + "ModelPartExtension" && parent.Name != Namespace + "ModelPartDefinition")
      {
        parent = parent.Parent;
        if (parent == null)
        {
          // The default part is created only once per reader and is registered only when
          // modelParts exists; in the callback overload without an earlier Read, "default" is
          // still returned but nothing is added.
          if (this.defaultModelPartElement == null && modelParts != null)
          {
            this.defaultModelPartElement = new XElement(Namespace + "ModelPartDefinition");
            this.defaultModelPartElement.SetAttributeValue("name", "default");
            this.defaultModelPartElement.SetAttributeValue("version", 1);
            modelParts.Add("default", this.defaultModelPartElement);
          }
          return "default";
        }
      }
      return parent.GetAttr("name");
    }

    /// <exception cref="TypeLoadException">Failed to load one of the required types.</exception>
    /// <exception cref="FormatException">The configuration file was corrupt or invalid.</exception>
    /// <exception cref="InitializationException">An error ocurred while initializing the data kernel.</exception>
    /// <exception cref="ArgumentNullException">
    /// <paramref name="configReaders"/> is a null reference.</exception>
    public void Read(IEnumerable<Func<TextReader>> configReaders, Action<string, string> onEntityType, Action<string, string, string> onRelation)
    {
      // A lighter scan that builds no kernel objects and fills none of the maps: it reports each
      // entity type as (name, model part) and each relation as (name, inverse name or null, model
      // part).
      foreach (var readConfig in configReaders)
      {
        // Each factory is called once, and the reader it returns is disposed after its document is
        // loaded.
        using (TextReader configReader = readConfig())
        {
          var elements = XDocument.Load(configReader).Descendants();

          foreach (var element in elements)
          {
            if (element.Name == Namespace + "EntityType")
            {
              string name = element.GetAttr("name");
              string modelPartName = GetAssociatedModelPartName(element);
              onEntityType(name, modelPartName);
            }
            else if (element.Name == Namespace + "Relation" || element.Name == Namespace + "RelationPair")
            {
              string name = element.GetAttr("name");
              string inverseName = null;
              if ("RelationPair" == element.Name.LocalName)
              {
                XElement inverseElement = element.Element(Namespace + "Inverse");
                // The inverse name is the Inverse child's name, or the relation name plus
                // "Inverse", e.g. "Owns" gives "OwnsInverse"; plain Relation elements leave it
                // null.
                inverseName = inverseElement == null ? name + "Inverse" : inverseElement.GetAttr("name");
              }
              string modelPartName = GetAssociatedModelPartName(element);
              onRelation(name, inverseName, modelPartName);
            }
          }
        }
      }
    }

    /// <summary>
    /// Order matters: entity types need their model parts, sets refer to entity types and to other
    /// sets, and relations refer to both.
    /// </summary>
    public void Configure()
    {
      foreach (var modelPartElement in modelParts.Values)
        GenerateModelPart(modelPartElement);

      foreach (var typeElement in types.Keys)
        GenerateEntityType(typeElement);

      foreach (var typeSetElement in typeSets.Values)
      {
        // A set may already exist because an earlier set's EntityTypeSetRef generated it on
        // demand.
        if (!entityTypeSets.ContainsKey(typeSetElement.GetAttr("name")))
          GenerateEntityTypeSet(typeSetElement);
      }

      foreach (var typeSetExtension in typeSetExtensions)
      {
        // Extensions of sets defined in this configuration were applied when the set was
        // generated; here only extensions of sets not defined here are applied, and those sets
        // must already be in entityTypeSets or the indexer throws KeyNotFoundException.
        if (!typeSets.ContainsKey(typeSetExtension.Key))
        {
          IObjectBase entityTypeSet = entityTypeSets[typeSetExtension.Key];
          foreach (var extension in typeSetExtension.Value)
            AddToEntityTypeSet(extension, entityTypeSet);
        }
      }

      foreach (var relationElement in relations.Keys)
        GenerateRelation(relationElement);
    }

    private readonly Access kernel;
    private Dictionary<string, XElement> modelParts;
    /// <summary>
    /// Maps each EntityType element to the name of the model part enclosing it.
    /// </summary>
    private Dictionary<XElement, string /*referred by*/> types;
    /// <summary>
    /// Same as types, for Relation and RelationPair elements.
    /// </summary>
    private Dictionary<XElement, string /*referred by*/> relations;
    private readonly Dictionary<string, XElement> propSets;
    private Dictionary<string, XElement> typeSets;
    private Dictionary<string, List<XElement>> typeSetExtensions;
    /// <summary>
    /// Per entity type name, the resolved (property name, CLR type) pairs, filled lazily by
    /// GetTypeProps.
    /// </summary>
    private Dictionary<string, HashSet<Pair<string, Type>>> typeProps;
    private static readonly XNamespace Namespace = "urn:torneTec:Hbc:Data";
    /// <summary>
    /// Resolved property types split by kind: interface types go to collectionPropTypes, all others
    /// here.
    /// </summary>
    private HashSet<Type> scalarPropTypes;
    private HashSet<Type> collectionPropTypes;

    private readonly IGenerator<IObjectBase> modelPartGen;
    private readonly IGenerator<IObjectBase> entityTypeGen;
    private readonly IGenerator<IObjectBase> propertyGen;
    private readonly IGenerator<IObjectBase> entityTypeSetGen;
    private readonly IGenerator<IObjectBase> relationGen;
    private readonly IDataAccessor<double> versionAcc;
    private readonly IDataAccessor<double> initialVersionAcc;
    private readonly IRelationAccessor subEntityTypeSetsRel;

    /// <summary>
    /// Kernel objects created by Configure, keyed by name and used to resolve the references
    /// between them.
    /// </summary>
    private readonly Dictionary<string, IObjectBase> modelPartsCache;
    private readonly Dictionary<string, IObjectBase> entityTypes;
    private readonly Dictionary<string, IObjectBase> entityTypeSets;

    private readonly Func<string, IObjectBase, double> getVersionForEntityTypeToBeGenerated;
    private readonly Func<string, IObjectBase, double> getVersionForRelationToBeGenerated;
    /// <summary>
    /// The synthesized "default" ModelPartDefinition, created on first need and reused.
    /// </summary>
    private XElement defaultModelPartElement;

    private void GenerateModelPart(XElement typeElement)
    {
      string name = typeElement.GetAttr("name");
      // The version attribute is required; a missing one makes GetAttr throw, and a non-numeric
      // one makes Convert throw FormatException.
      double version = Convert.ToDouble(typeElement.GetAttr("version"), Configuration.Format);
      IObjectBase modelPart = modelPartGen.Generate(name, version);
      // The parsed version is also stored as the part's InitialVersion.
      initialVersionAcc.SetValue(modelPart, version);
      modelPartsCache.Add(name, modelPart);
    }

    private IObjectBase GetAssociatedModelPart(XElement contentElement, bool isTypeElement)
    {
      // The model part name recorded by Read must match a ModelPartDefinition; a name that only a
      // ModelPartExtension carries has no cache entry and the lookup throws KeyNotFoundException.
      if (isTypeElement) // type
        return modelPartsCache[types[contentElement]];
      else // relation
        return modelPartsCache[relations[contentElement]];
    }

    /// <exception cref="TypeLoadException">Failed to load one of the required types.</exception>
    /// <exception cref="FormatException">The configuration file was corrupt or invalid.</exception>
    /// <exception cref="InitializationException">An error ocurred while initializing the data kernel.</exception>
    private void GenerateEntityType(XElement typeElement)
    {
      IObjectBase modelPart = GetAssociatedModelPart(typeElement, isTypeElement: true);
      string name = typeElement.GetAttr("name");
      IEnumerable<IObjectBase> properties = GenerateProperties(typeElement, entityTypeName: name);
      double version = getVersionForEntityTypeToBeGenerated(name, modelPart);
      IObjectBase entityType = entityTypeGen.Generate(name, modelPart, version, properties);
      // Entity type names must be unique; later lookups from sets and relations go through this
      // map.
      entityTypes.Add(name, entityType);
    }

    /// <exception cref="TypeLoadException">Failed to load one of the required types.</exception>
    /// <exception cref="FormatException">The configuration file was corrupt or invalid.</exception>
    [Pure]
    private IEnumerable<Pair<string, Type>> GetTypeProps(XElement typeElement)
    {
      string typeName = typeElement.GetAttr("name");
      HashSet<Pair<string, Type>> propIds;
      // Results are cached by type name, so GetEntityTypeInfo and Configure share one resolution
      // per type.
      if (!typeProps.TryGetValue(typeName, out propIds))
      {
        propIds = new HashSet<Pair<string, Type>>();
        ResolvePropertSetUnion(propIds, typeElement, Enumerable.Empty<Pair<string, Type>>());
        typeProps.Add(typeName, propIds);
      }

      return propIds;
    }

    /// <exception cref="TypeLoadException">Failed to load one of the required types.</exception>
    /// <exception cref="FormatException">The configuration file was corrupt or invalid.</exception>
    [Pure]
    private void ResolvePropertSetUnion(HashSet<Pair<string, Type>> propIds, XElement unionElement, IEnumerable<Pair<string, Type>> genTypeArgs)
    {
      // Recursively collects the (name, type) pairs from a Property, PropertySetRef or Union tree,
      // with genTypeArgs substituting generic argument names inside the type strings.
      foreach (var element in unionElement.Elements())
      {
        string localName = element.Name.LocalName;

        if (localName == "Property")
        {
          string name = element.GetAttr("name");
          Type type = Resolve(element.GetAttr("type"), genTypeArgs);
          propIds.Add(new Pair<string, Type>(name, type));

          // Interface types are treated as collection properties, e.g. IList`1[...], and
          // everything else as scalar.
          if (type.IsInterface)
            collectionPropTypes.Add(type);
          else
            scalarPropTypes.Add(type);
        }
        else if (localName == "PropertySetRef")
        {
          // The argument types are resolved against the outer arguments, so a property set can
          // pass its own generic arguments down to a nested one; the query is lazy and runs
          // Resolve again every time it is enumerated.
          IEnumerable<Pair<string, Type>> genTypeArgs2 =
            from argEle in element.Elements(Namespace + "GenericTypeArgument")
            let type = Resolve(argEle.GetAttr("type"), genTypeArgs)
            select new Pair<string, Type>(argEle.GetAttr("name"), type);

          HashSet<Pair<string, Type>> propIds2;
          string propSetName = element.GetAttr("name");
          propIds2 = new HashSet<Pair<string, Type>>();
          // The referenced set must be a PropertySet read earlier, else the indexer throws
          // KeyNotFoundException; it is resolved into a fresh set with its own arguments and then
          // merged.
          ResolvePropertSetUnion(propIds2, propSets[propSetName], genTypeArgs2);

          propIds.UnionWith(propIds2);
        }
        else if (localName == "Union")
          ResolvePropertSetUnion(propIds, element, genTypeArgs);
        else if (localName == "Intersection")
          throw new NotImplementedException("Element <Intersection> is currently not supported.");
        else if (localName == "Complement")
          throw new NotImplementedException("Element <Complement> is currently not supported.");
        else if (localName == "Difference")
          throw new NotImplementedException("Element <Difference> is currently not supported.");
      }
    }

    /// <exception cref="TypeLoadException">Failed to load one of the required types.</exception>
    /// <exception cref="FormatException">The configuration file was corrupt or invalid.</exception>
    /// <exception cref="ArgumentNullException">A mandatory argument was a null reference.</exception>
    /// <exception cref="InitializationException">An error ocurred while initializing the data kernel.</exception>
    private IEnumerable<IObjectBase> GenerateProperties(XElement typeElement, string entityTypeName)
    {
      // One property object per resolved pair, generated anew for each entity type even when
      // property sets are shared.
      var properties = new List<IObjectBase>();
      foreach (var prop in GetTypeProps(typeElement))
      {
        var property = propertyGen.Generate(prop.First, prop.Second);
        properties.Add(property);
      }

      return properties;
    }

    /// <exception cref="InitializationException">An error ocurred while initializing the data kernel.</exception>
    /// <exception cref="ArgumentNullException">
    /// <paramref name="typeSetElement"/> is a null reference.</exception>
    /// <exception cref="InvalidOperationException"><paramref name="typeSetElement"/> does not have an attribute called 'name'.</exception>
    [ContractVerification(false)]    // bug in Clousot: InvalidOperationException
    private IObjectBase GenerateEntityTypeSet(XElement typeSetElement)
    {
      string name = typeSetElement.GetAttr("name");
      // The generator gets a null name when the "anonymous" attribute is true, but the set is
      // still recorded under its XML name so references can find it.
      IObjectBase typeSet = entityTypeSetGen.Generate(0, typeSetElement.GetAttrOrDefault("anonymous", false) ? null : name);
      AddToEntityTypeSet(typeSetElement, typeSet);

      List<XElement> extensions;
      // Extensions with the same name are applied right after the set's own members.
      if (this.typeSetExtensions.TryGetValue(name, out extensions))
      {
        foreach (XElement typeSetExtension in extensions)
          AddToEntityTypeSet(typeSetExtension, typeSet);
      }

      // The set is registered only after its members are added.
      entityTypeSets.Add(name, typeSet);
      return typeSet;
    }

    /// <exception cref="InitializationException">An error ocurred while initializing the data kernel.</exception>
    private void AddToEntityTypeSet(XElement element, IObjectBase entityTypeSet)
    {
      // Adds each child of the element as a member of the given set through the SubEntityTypeSets
      // relation, from member to container.
      foreach (var element2 in element.Elements())
      {
        string localName = element2.Name.LocalName;
        switch (localName)
        {
          case "EntityTypeRef":
            {
              string name = element2.GetAttr("name");
              // The entity type must have been generated already, which Configure ensures by doing
              // all types first.
              subEntityTypeSetsRel.Add(entityTypes[name], entityTypeSet);
              break;
            }
          case "EntityTypeSetRef":
            {
              string name = element2.GetAttr("name");

              IObjectBase autoTypeSetX;
              // A referenced set that does not exist yet is generated on demand from its
              // definition, so sets may refer to sets defined later; a name with no definition
              // throws KeyNotFoundException.
              if (!entityTypeSets.TryGetValue(name, out autoTypeSetX))
                autoTypeSetX = GenerateEntityTypeSet(typeSets[name]);

              subEntityTypeSetsRel.Add(autoTypeSetX, entityTypeSet);
              break;
            }
          case "Union":
            {
              // A Union becomes an unnamed nested set that is added as a member and filled from
              // the Union's own children.
              IObjectBase autoTypeSet2 = entityTypeSetGen.Generate(0, null);
              subEntityTypeSetsRel.Add(autoTypeSet2, entityTypeSet);
              AddToEntityTypeSet(element2, autoTypeSet2);
              break;
            }
          case "Intersection":
            throw new NotImplementedException("Element <Intersection> is currently not supported.");
          case "Complement":
            throw new NotImplementedException("Element <Complement> is currently not supported.");
          case "Difference":
            throw new NotImplementedException("Element <Difference> is currently not supported.");
          // Any tag other than those listed, or the ignored Documentation and Description, stops
          // configuration with an exception.
          default:
            throw new Exception("Unknown XML element <" + element2.Name.LocalName + ">");
          case "Documentation":
          case "Description":
            break;
        }
      }
    }

    /// <exception cref="FormatException">The configuration file was corrupt or invalid.</exception>
    /// <exception cref="ArgumentNullException">A mandatory argument was a null reference.</exception>
    /// <exception cref="InitializationException">An error ocurred while initializing the data kernel.</exception>
    private void GenerateRelation(XElement relationElement)
    {
      IObjectBase modelPart = GetAssociatedModelPart(relationElement, isTypeElement: false);
      string relationName = relationElement.GetAttr("name");
      // "ordered" is optional and defaults to the string of the Ordered value, then is converted
      // back into the enum.
      RelationImplementation.Value orderedValue = RelationImplementation.StringToValue(relationElement.GetAttrOrDefault(
        "ordered", RelationImplementation.ValueToString(RelationImplementation.Value.Ordered)));
      string inverseName = null;
      if ("RelationPair" == relationElement.Name.LocalName)
      {
        XElement inverseElement = relationElement.Element(Namespace + "Inverse");
        inverseName = inverseElement == null ? relationName + "Inverse" : inverseElement.GetAttr("name");
      }

      // A missing Source or Target element gives many multiplicity and a null type set.
      Pair<string, IObjectBase> sourceRoleInfo = GetRoleInfo(relationElement.Element(Namespace + "Source"));
      Pair<string, IObjectBase> targetRoleInfo = GetRoleInfo(relationElement.Element(Namespace + "Target"));

      double version = getVersionForRelationToBeGenerated(relationName, modelPart);
      // The forward relation's multiplicity argument is the target role's, and its ends go from
      // source to target.
      IObjectBase relation = relationGen.Generate(
        relationName, targetRoleInfo.First, modelPart, version, orderedValue, sourceRoleInfo.Second, targetRoleInfo.Second);

      if (inverseName != null)
      {
        // The inverse swaps the two ends, takes the source role's multiplicity, shares the model
        // part, version and ordering, and gets the forward relation as its last argument.
        relationGen.Generate(
          inverseName, sourceRoleInfo.First, modelPart, version, orderedValue, targetRoleInfo.Second, sourceRoleInfo.Second, relation);
      }
    }

    /// <exception cref="InitializationException">An error ocurred while initializing the data kernel.</exception>
    /// <exception cref="ArgumentNullException">A mandatory argument was a null reference.</exception>
    /// <exception cref="InvalidOperationException">A(n) (descendant) element contains 2 attributes with same name.</exception>
    /// <exception cref="FormatException">Configure element has an invalid format.</exception>
    private Pair<string /* multiplicity */, IObjectBase /* entity type set */> GetRoleInfo(XElement roleElement)
    {
      // Defaults to "0..n" with no type set; this holds when roleElement is null or has no child.
      var roleInfo = new Pair<string, IObjectBase>(Many, null);
      if (roleElement != null)
      {
        roleInfo.First = roleElement.GetAttrOrDefault("multiplicity", Many);
        // Only the first child picks the role's type, e.g. Source with an EntityTypeRef to
        // "Person" yields that entity type object itself rather than a set.
        XElement element = roleElement.Elements().FirstOrDefault();
        if (element != null)
        {
          string localName = element.Name.LocalName;
          switch (localName)
          {
            case "EntityTypeRef":
              roleInfo.Second = entityTypes[element.GetAttr("name")];
              break;
            case "EntityTypeSetRef":
              // Unlike AddToEntityTypeSet, this does not generate missing sets, so the set must
              // already exist in entityTypeSets.
              roleInfo.Second = entityTypeSets[element.GetAttr("name")];
              break;
            case "Union":
              roleInfo.Second = entityTypeSetGen.Generate(0, null);
              // The role's new set is filled from all children of the role element, so the Union
              // itself becomes a nested anonymous member set.
              AddToEntityTypeSet(roleElement, roleInfo.Second);

              IObjectBase subEntityTypeSet = entityTypeSetGen.Generate(0, null);
              AddToEntityTypeSet(element, subEntityTypeSet);
              break;
            case "Intersection":
              throw new NotImplementedException("Element <Intersection> is currently not supported.");
            case "Complement":
              throw new NotImplementedException("Element <Complement> is currently not supported.");
            case "Difference":
              throw new NotImplementedException("Element <Difference> is currently not supported.");
            default:
              throw new Exception("Unknown XML element <" + element.Name.LocalName + ">");
          }
        }
      }
      return roleInfo;
    }

    /// <exception cref="TypeLoadException">Failed to load one of the required types.</exception>
    public static Type Resolve(string typeName,
      IEnumerable<Pair<string, Type>> genTypeArgs)
    {
      // Substitution replaces an argument name only where it stands as a whole name, not inside
      // longer names. Each argument is swapped for its full type name before the result is
      // parsed.
      foreach (var genType in genTypeArgs)
        typeName = Regex.Replace(typeName, @"(?<![\w.`])" + Regex.Escape(genType.First) + @"(?![\w.`])", m => genType.Second.FullName);

      // With genTypeArgs [("T", System.Int32)], "System.Collections.Generic.IList`1[T]" becomes
      // "System.Collections.Generic.IList`1[System.Int32]", while "TKey" and "My.T" stay
      // unchanged.
      return ResolveTypeString(typeName);
    }

    /// <exception cref="TypeLoadException">Failed to load one of the required types.</exception>
    private static Type ResolveTypeString(string typeName)
    {
      // Tries the lookups in turn until one succeeds: Type.GetType, then AssemblyLoad with no base
      // directory, then the assembly defining Bool3, and last a manual split of generic arguments.
      typeName = typeName.Trim();
      Type type = Type.GetType(typeName);
      if (type == null)
        type = AssemblyLoad.GetType(typeName, baseDir: null);

      // handle fundamental types that are shortened in their namespace
      if (type == null)
        type = Type.GetType(Assembly.CreateQualifiedName(fundamentalTypesAssembly.FullName, typeName));

      if (type == null)
      {
        // The manual split applies only to names with brackets; a plain name that no lookup found
        // returns null.
        int firstOpeningSquareBracketPos = typeName.IndexOf('[');
        if (firstOpeningSquareBracketPos != -1)
        {
          var paramTypes = new List<Type>();
          // For "Ns.Map`2[System.String,Foo`1[Bar],Baz]" the open name is "Ns.Map`2" and the list
          // is "System.String,Foo`1[Bar],Baz"; the final character is assumed to be the closing
          // bracket.
          string openGenTypeName = typeName.Substring(0, firstOpeningSquareBracketPos);
          string paramTypeNameList = typeName.Substring(
            firstOpeningSquareBracketPos + 1, typeName.Length - firstOpeningSquareBracketPos - 2);
          // The open generic type is looked up only with Type.GetType.
          Type openType = Type.GetType(openGenTypeName);
          while (paramTypeNameList.Length > 0)
          {
            int firstOpeningSquareBracketPos2 = paramTypeNameList.IndexOf('[');
            int firstCommaPos = paramTypeNameList.IndexOf(',');
            int substring2StartPos = Int32.MaxValue;
            string paramTypeName;

            // With no comma the rest is the last argument and substring2StartPos stays at
            // Int32.MaxValue, so the list becomes empty and the loop ends.
            if (firstCommaPos < 0)
              paramTypeName = paramTypeNameList;
            else if (firstOpeningSquareBracketPos2 < 0 || firstCommaPos < firstOpeningSquareBracketPos2)
            {
              paramTypeName = paramTypeNameList.Substring(0, firstCommaPos);
              substring2StartPos = firstCommaPos + 1;
            }
            else
            {
              // A bracket before the comma means a generic argument: it runs to the first ']', and
              // the next one starts two characters later, after "]," — in "Foo`1[Bar],Baz" that
              // gives "Foo`1[Bar]" and then "Baz".
              int bracketPos = paramTypeNameList.IndexOf(']');
              paramTypeName = paramTypeNameList.Substring(0, bracketPos + 1);
              substring2StartPos = bracketPos + 2;
            }

            // Each argument is resolved recursively, so it may itself need the fallback lookups or
            // a split.
            Type paramType = ResolveTypeString(paramTypeName);
            paramTypes.Add(paramType);
            paramTypeNameList = substring2StartPos > paramTypeNameList.Length - 1 ?
              String.Empty : paramTypeNameList.Substring(substring2StartPos);
          }

          // Arguments are applied in the order they appear in the name.
          type = openType.MakeGenericType(paramTypes.ToArray());
        }
      }
      return type;
    }

    /// <exception cref="TypeLoadException">Failed to load one of the required types.</exception>
    [Conditional("VERIFY")]
    private void VerifyType(Type type, XElement typeElement, string propertyName, string entityTypeName)
    {
      // Calls exist only in builds that define VERIFY; it looks for an AcceptUnsupportedType
      // processing instruction whose data starts with Property="<name>".
      if (!IsSupportedType(type, true))
      {
        typeElement.Nodes().Any(x =>
        {
          var instruction = x as XProcessingInstruction;
          return instruction != null && (
            instruction.Target == "AcceptUnsupportedType" && instruction.Data.StartsWith("Property=\"" + propertyName + "\"", false, CultureInfo.InvariantCulture));
        });
      }
    }

    /// <exception cref="TypeLoadException">Failed to load one of the required types.</exception>
    private bool IsSupportedType(Type type, bool acceptCollection)
    {
      // A type is supported if it is a default type, a Nullable of one, or, when acceptCollection
      // is true, an IList<> or IDictionary<,> interface over supported types.
      if (Configuration.DefaultTypes.Contains(type))
        return true;

      if (type.IsValueType)
      {
        // For non-nullable value types GetUnderlyingType returns null, so only Nullable<T> of a
        // default T passes here.
        var underylingType = Nullable.GetUnderlyingType(type);
        if (underylingType != null && Configuration.DefaultTypes.Contains(underylingType))
          return true;
      }

      if (acceptCollection && type.IsInterface && type.IsGenericType)
      {
        Type definitionType = type.GetGenericTypeDefinition();
        if (definitionType == typeof(IList<>) || definitionType == typeof(IDictionary<,>))
        {
          // Arguments are checked with acceptCollection false, so IList<int?> can pass if int is a
          // default type, but IList<IList<int>> is rejected.
          return type.GetGenericArguments().All(arg => IsSupportedType(arg, false));
        }
      }

      return false;
    }

    /// <summary>
    /// The assembly that defines Bool3, tried for short type names that Type.GetType cannot find
    /// alone.
    /// </summary>
    private static readonly Assembly fundamentalTypesAssembly = Assembly.GetAssembly(typeof(Bool3));
  }

  static class Extensions
  {
    /// <exception cref="InvalidOperationException">The attribute 'name' occurs multiple times.</exception>
    internal static string GetAttr(this XElement element, string attrName)
    {
      // XElement.Attribute returns null for a missing attribute, so a missing required attribute
      // throws NullReferenceException here.
      return element.Attribute(attrName).Value;
    }

    internal static string GetAttrOrDefault(this XElement element, string attrName, string defaultValue)
    {
      var attr = element.Attribute(attrName);
      return attr != null ? attr.Value : defaultValue;
    }

    /// <exception cref="FormatException">The value of the attribute was not in the expected format.</exception>
    /// <exception cref="InvalidOperationException">The attribute occurs multiple times.</exception>
    internal static int GetAttrOrDefault(this XElement element, string attrName, int defaultValue)
    {
      var attr = element.Attribute(attrName);
      // Parses with the current culture and throws FormatException for non-integer text.
      return attr != null ? Int32.Parse(attr.Value) : defaultValue;
    }

    /// <exception cref="FormatException">The value of the attribute was not in the expected format.</exception>
    /// <exception cref="InvalidOperationException">The attribute occurs multiple times.</exception>
    internal static bool GetAttrOrDefault(this XElement element, string attrName, bool defaultValue)
    {
      var attr = element.Attribute(attrName);
      // Boolean.Parse takes only "true" or "false" in any case, with surrounding whitespace
      // allowed; "1" or "yes" throws FormatException.
      return attr != null ? Boolean.Parse(attr.Value) : defaultValue;
    }
  }

  public static class MultiplicityString
  {
    /// <summary>
    /// Only these two strings are used; any other text counts as many.
    /// </summary>
    public const string One = "0..1";
    public const string Many = "0..n";

    [Pure]
    public static Multiplicity GetMultiplicity(string str)
    {
      // Only the exact string "0..1" maps to One; for example "1" or "0..N" become Many.
      return MultiplicityString.One == str ? Multiplicity.One : Multiplicity.Many;
    }

    [Pure]
    public static string GetInverseString(string str)
    {
      // Swaps the two values, so any string other than "0..1" gives "0..1".
      return MultiplicityString.One == str ? MultiplicityString.Many : MultiplicityString.One;
    }

    [Pure]
    public static string MultiplicityToString(Multiplicity mul)
    {
      return mul == Multiplicity.One ? One : Many;
    }
  }


  public static class DefaultEnumerables
  {
    /// <summary>
    /// Shared single-element and two-element sequences; Boolean yields false before true.
    /// </summary>
    public static readonly IEnumerable<bool> True = new[] { true };
    public static readonly IEnumerable<bool> False = new[] { false };
    public static readonly IEnumerable<bool> Boolean = new[] { false, true };
  }
}
