namespace torneTec.CommonOperationsImplementations.ApplicationData
{
    /// <summary>
    /// The names of the exchange format in which data sets are written as XML: an entity element
    /// (type, id) holds its property elements (name, identifying; a text value or item elements)
    /// and its relation elements (name, identifying), which hold entities or references to them.
    /// </summary>
    public static class XmlNames
    {
        public const string ExchangeEntity = "Entity";
        public const string ExchangeEntityType = "type";
        public const string ExchangeEntityId = "id";
        public const string ExchangeEntityref = "EntityRef";
        public const string ExchangeEntityrefId = "id";
        public const string ExchangeProperty = "Property";
        public const string ExchangePropertyName = "name";
        public const string ExchangePropertyIdentifying = "identifying";
        public const string ExchangePropertyIdentifyingTrue = "true";
        public const string ExchangePropertyItem = "Item";
        public const string ExchangeRelation = "Relation";
        public const string ExchangeRelationName = "name";
        public const string ExchangeRelationIdentifying = "identifying";
        public const string ExchangeRelationIdentifyingTrue = "true";
    }
}
