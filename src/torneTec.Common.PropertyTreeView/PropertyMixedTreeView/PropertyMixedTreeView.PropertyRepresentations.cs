/*
 * Nested property classes that supply cell values for rows of the mixed tree view. Each wraps its
 * logic in a small function object that does nothing until the tree calls Apply; the classes with
 * a shown constructor build these objects there and return them from overridden members. Several
 * capture a selected object and an underlying property, then look up keyed additional information
 * for that object, swallow exceptions and fall back to Unknown or null. The name getter keeps, for
 * each selected object, a dynamic environment string in a dictionary on the tree view and uses it
 * to localize the name.
 */
using System;
using System.Text;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using torneTec.Common.Foundation.BasicDataStructures;
using torneTec.Common.Foundation.BasicDataStructures.Function;
using torneTec.Common.Foundation.BasicDataStructures.Property;
using torneTec.Common.Foundation.FundamentalTypes;
using torneTec.Common.PropertyTreeView.Interfaces;

namespace torneTec.Common.PropertyTreeView.PropertyMixedTreeView
{
    public partial class PropertyMixedTreeView<T> : GenericPropertyTreeViewBase<T>, IPropertyMixedTreeView<T>
    {
        #region PropertyRepresentations

        partial class NameProperty : PropertyBase<T, object>
        {
            private partial class GetterFunctionImpl : FunctionBase<T, object>
            {
                public GetterFunctionImpl(PropertyMixedTreeView<T> treeView, T selected, object name, object[] args)
                {
                    this.treeView = treeView;
                    this.selected = selected;
                    this.name = name;
                    this.args = args;
                }

                /// <summary>
                /// Every Apply recomputes the localized text, but the environment lookup behind it
                /// goes through the cache; the argument t is never read, so the result depends only
                /// on the captured selected object, name and args.
                /// </summary>
                public override object Apply(T t)
                {
                    // On a miss the functor is invoked and its result stored under selected, so
                    // later calls for the same object reuse it without invoking the functor again.
                    // Nothing here removes entries, so a changed functor result for an already
                    // cached object is not picked up.
                    if (!treeView.dynamicEnvironmentCache.TryGetValue(selected, out string dynamicEnvironment))
                    {
                        dynamicEnvironment = treeView.DynamicEnvironmentFunctor.Invoke(selected);
                        treeView.dynamicEnvironmentCache.Add(selected, dynamicEnvironment);
                    }
                    return Localization.LocalizeTyped1(name, "Property", "PropertyTreeView.NameColumn", dynamicEnvironment, "Text", args);
                }
            }
        }

        /// <summary>
        /// Puts off calling the functor until the getter is applied, then calls it again on every
        /// Apply with no caching; the string it returns is handed back as the cell value.
        /// </summary>
        class LazyCallFunctorProperty : PropertyBase<T, object>
        {
            public LazyCallFunctorProperty(Functor<T, IProperty<T, object>, string> functor, T arg1, IProperty<T, object> arg2)
            {
                getterFunction = new GetterFunctionImpl(functor, arg1, arg2);
            }

            public override IFunction<T, object> GetterFunction
            {
                get { return getterFunction; }
            }

            private class GetterFunctionImpl : FunctionBase<T, object>
            {
                public GetterFunctionImpl(Functor<T, IProperty<T, object>, string> functor, T arg1, IProperty<T, object> arg2)
                {
                    this.functor = functor;
                    this.arg1 = arg1;
                    this.arg2 = arg2;
                }

                public override object Apply(T t)
                {
                    // The row argument t is ignored; the value always comes from the two arguments
                    // captured at construction.
                    return functor.Invoke(arg1, arg2);
                }
                private readonly Functor<T, IProperty<T, object>, string> functor;
                private readonly T arg1;
                private readonly IProperty<T, object> arg2;
            }


            private readonly GetterFunctionImpl getterFunction;
        }

        /// <summary>
        /// Exposes a three-state significance flag for the captured selected object, read from the
        /// underlying property's additional information.
        /// </summary>
        class IsSignificantProperty : PropertyBase<T, object>
        {
            public IsSignificantProperty(IProperty<T, object> objectProperty, T selected, object name)
            {
                getterFunction = new GetterFunctionImpl(objectProperty, selected, name);
            }

            public override IFunction<T, object> GetterFunction
            {
                get { return getterFunction; }
            }

            private class GetterFunctionImpl : FunctionBase<T, object>
            {
                public GetterFunctionImpl(IProperty<T, object> objectProperty, T selected, object name)
                {
                    this.objectProperty = objectProperty;
                    this.selected = selected;
                    this.name = name;
                }

                public override object Apply(T t)
                {
                    // Starts as Unknown so that an early failure or a caught exception still
                    // yields Unknown.
                    Bool3 result = Bool3.Unknown;
                    try
                    {
                        IFunction<Pair<T, string>, object> indAddInfoFun = objectProperty.IndividualAdditionalInformationFunction;
                        // A property without an additional-information function cannot report
                        // significance, so the answer stays Unknown.
                        if (indAddInfoFun == null)
                        {
                            return Bool3.Unknown;
                        }
                        // The lookup key pairs the selected object with
                        // "IsCurrentlySignificantProperty"; a null answer becomes Unknown. If the
                        // answer is not a Bool3, for example a plain bool, the cast throws, the
                        // catch below swallows it and result keeps Unknown.
                        result = (Bool3)(indAddInfoFun.Apply(FTuple.Get(selected, "IsCurrentlySignificantProperty"))
                            ?? Bool3.Unknown);
                    }
                    catch (Exception)
                    {

                    }
                    return result;
                }
                private readonly IProperty<T, object> objectProperty;
                private readonly T selected;
                private readonly object name;
            }


            private readonly GetterFunctionImpl getterFunction;
        }

        /// <summary>
        /// Finds a default value for the captured selected object in two stages: keyed additional
        /// information first, then the default named "Default" on the value type.
        /// </summary>
        class DefaultProperty : PropertyBase<T, object>
        {
            public DefaultProperty(IProperty<T, object> objectProperty, T selected, object name)
            {
                getterFunction = new GetterFunctionImpl(objectProperty, selected, name);
            }

            public override IFunction<T, object> GetterFunction
            {
                get { return getterFunction; }
            }

            private class GetterFunctionImpl : FunctionBase<T, object>
            {
                public GetterFunctionImpl(IProperty<T, object> objectProperty, T selected, object name)
                {
                    this.objectProperty = objectProperty;
                    this.selected = selected;
                    this.name = name;
                }

                public override object Apply(T t)
                {
                    object defaultValue = null;
                    try
                    {
                        // Worked cases: if the "DefaultValue" lookup returns 5, then 5 is returned
                        // and the type is never asked; if it returns null and the type has a
                        // "Default" entry, that entry is returned; if the type is also null, null
                        // is returned.
                        IFunction<Pair<T, string>, object> indAddInfoFun = objectProperty.IndividualAdditionalInformationFunction;
                        if (indAddInfoFun != null)
                        {
                            defaultValue = indAddInfoFun.Apply(FTuple.Get(selected, "DefaultValue"));
                        }
                        if (defaultValue == null)
                        {
                            IType type = objectProperty.ValueTypeFunction.Apply(selected);
                            if (type == null)
                            {
                                return null;
                            }
                            // The out value is cleared when the lookup fails, so a failed
                            // TryGetDefaultValue never hands back whatever it put into the out
                            // parameter.
                            if (!type.TryGetDefaultValue("Default", out defaultValue))
                            {
                                defaultValue = null;
                            }
                        }
                    }
                    catch (Exception)
                    {

                    }
                    // Any exception is swallowed, and whatever defaultValue held at that point is
                    // returned.
                    return defaultValue;
                }
                private readonly IProperty<T, object> objectProperty;
                private readonly T selected;
                private readonly object name;
            }


            private readonly GetterFunctionImpl getterFunction;
        }

        /// <summary>
        /// Works out the value with a functor that receives the row plus a property whose "Caption"
        /// information holds another property's value for the same row.
        /// </summary>
        class UseValueFunctorAndAdditionalInformationPropertyProperty : PropertyBase<T, object>
        {

            public UseValueFunctorAndAdditionalInformationPropertyProperty(Functor<T, IProperty<T, object>, string> valueFunctor, IProperty<T, object> additionalInformationProperty)
            {
                getterFunction = new GetterFunctionImpl(valueFunctor, additionalInformationProperty);
            }

            public override IFunction<T, object> GetterFunction
            {
                get { return getterFunction; }
            }

            public override string ToString()
            {
                StringBuilder supportString = new StringBuilder();
                supportString.Append("UseValueFunctorAndAdditionalInformationPropertyProperty(");
                DebugHelper.AppendDebugInfo(this, supportString, true);
                supportString.Append(")");

                return supportString.ToString();
            }

            private class GetterFunctionImpl : FunctionBase<T, object>
            {
                public GetterFunctionImpl(Functor<T, IProperty<T, object>, string> valueFunctor, IProperty<T, object> additionalInformationProperty)
                {
                    this.valueFunctor = valueFunctor;
                    this.additionalInformationProperty = additionalInformationProperty;
                }

                /// <summary>
                /// Unlike most getters in this region, this one reads the row t. A fresh property
                /// is built on every call, so captions from different rows or calls never share
                /// state.
                /// </summary>
                public override object Apply(T t)
                {
                    // The cast requires the created property to implement IAdditionalInformation;
                    // if it does not, InvalidCastException escapes, because this Apply has no
                    // catch.
                    IProperty<T, object> additionalInformationProperty2 = SlimProperty.CreatePropertyWithAdditionalInformationDictionary<T, object>();
                    ((IAdditionalInformation)additionalInformationProperty2).SetAdditionalInformation("Caption", additionalInformationProperty.GetterFunction.Apply(t));
                    return valueFunctor.Invoke(t, additionalInformationProperty2);
                }

                private readonly Functor<T, IProperty<T, object>, string> valueFunctor;
                private readonly IProperty<T, object> additionalInformationProperty;
            }

            private readonly GetterFunctionImpl getterFunction;
        }

        /// <summary>
        /// Reports whether a node is the root or an ordinary object node. The flag lives on the
        /// property instance, so it is the same for every row passed in, and the setter changes it
        /// for all of them.
        /// </summary>
        class NodeTypeProperty : PropertyBase<T, object>
        {
            private bool isTopNode;

            public NodeTypeProperty(bool isTopNode)
            {
                this.isTopNode = isTopNode;
                // Both function objects keep a reference back to this instance, so a value written
                // through the setter is seen by the next getter call.
                getterFunction = new GetterFunctionImpl(this);
                setterFunction = new SetterFunctionImpl(this);
            }

            public override IFunction<T, object> GetterFunction
            {
                get { return getterFunction; }
            }

            public override IFunction<Pair<T, object>, bool> SetterFunction
            {
                get { return setterFunction; }
            }

            public override string ToString()
            {
                StringBuilder supportString = new StringBuilder();
                supportString.Append("NodeTypeProperty(");
                DebugHelper.AppendDebugInfo(this, supportString, true);
                supportString.Append(")");

                return supportString.ToString();
            }

            private class GetterFunctionImpl : FunctionBase<T, object>
            {
                public GetterFunctionImpl(NodeTypeProperty property)
                {
                    this.property = property;
                }

                public override object Apply(T t)
                {
                    // Only two strings are ever produced: "RootObjectNode" when the flag is set,
                    // "ObjectNode" otherwise.
                    if (!property.isTopNode)
                    {
                        return "ObjectNode";
                    }
                    return "RootObjectNode";
                }

                private readonly NodeTypeProperty property;
            }

            private class SetterFunctionImpl : FunctionBase<Pair<T, object>, bool>
            {
                public SetterFunctionImpl(NodeTypeProperty property)
                {
                    this.property = property;
                }

                /// <summary>
                /// The row in First is ignored. The flag becomes true only when Second equals
                /// "RootObjectNode"; any other value, such as "ObjectNode" or "X", clears it. The
                /// call always reports success, and a null Second throws NullReferenceException.
                /// </summary>
                public override bool Apply(Pair<T, object> t)
                {
                    property.isTopNode = t.Second.Equals("RootObjectNode");
                    return true;
                }
                private readonly NodeTypeProperty property;
            }

            private readonly GetterFunctionImpl getterFunction;
            private readonly SetterFunctionImpl setterFunction;
        }

        /// <summary>
        /// Passes the wrapped name property's value through unchanged, but replaces its value type
        /// with one that accepts any object.
        /// </summary>
        class SpecialNameProperty : PropertyBase<T, object>
        {
            public SpecialNameProperty(IProperty<T, object> objectNameProperty)
            {
                getterFunction = new GetterFunctionImpl(objectNameProperty);
                valueTypeFunction = new ValueTypeFunctionImpl(objectNameProperty);
            }

            public override IFunction<T, object> GetterFunction
            {
                get { return getterFunction; }
            }

            public override IFunction<T, IType> ValueTypeFunction
            {
                get { return valueTypeFunction; }
            }

            public override string ToString()
            {
                StringBuilder supportString = new StringBuilder();
                supportString.Append("SpecialNameProperty(");
                DebugHelper.AppendDebugInfo(this, supportString, true);
                supportString.Append(")");

                return supportString.ToString();
            }

            private class GetterFunctionImpl : FunctionBase<T, object>
            {
                public GetterFunctionImpl(IProperty<T, object> objectNameProperty)
                {
                    this.objectNameProperty = objectNameProperty;
                }

                public override object Apply(T t)
                {
                    // The getter simply forwards to the wrapped property for the same row, so only
                    // the type differs from the original.
                    return objectNameProperty.GetterFunction.Apply(t);
                }

                private readonly IProperty<T, object> objectNameProperty;
            }

            private class ValueTypeFunctionImpl : FunctionBase<T, IType>
            {
                public ValueTypeFunctionImpl(IProperty<T, object> objectNameProperty)
                {
                    this.objectNameProperty = objectNameProperty;
                }

                public override IType Apply(T t)
                {
                    // The original type is fetched on each call and captured by the lambda below,
                    // so every returned type renders values with the type that belongs to its own
                    // row.
                    IType originalType = objectNameProperty.ValueTypeFunction.Apply(t);
                    // The returned type takes any name value; string rendering still goes through
                    // the original type, and if there is none or it yields null the value is shown
                    // as-is when it is a string, otherwise as null.
                    return new torneTec.Common.Foundation.BasicDataStructures.ITypeImpl.SimpleType(typeof(object)) {
                        ValueToStringFunctor = new Functor<object, string>(o => originalType?.ValueToString(o) ?? o as string)
                    };
                }

                private readonly IProperty<T, object> objectNameProperty;
            }

            private readonly GetterFunctionImpl getterFunction;
            private readonly ValueTypeFunctionImpl valueTypeFunction;
        }
        #endregion
    }
}
