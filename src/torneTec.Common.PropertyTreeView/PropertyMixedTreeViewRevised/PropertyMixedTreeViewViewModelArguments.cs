/*
 * Collects the settings for a property mixed tree view: six values are fixed by the constructor
 * and exposed read-only, while the functors and thresholds start at permissive defaults and can be
 * replaced afterwards through their setters.
 */
using System.Collections.Generic;
using System.Linq;
using torneTec.Common.Foundation.BasicDataStructureInterfaces;
using torneTec.Common.PropertyTreeView.PropertyMixedTreeViewRevised.ViewModel;


namespace torneTec.Common.PropertyTreeView.PropertyMixedTreeViewRevised {
    public class PropertyMixedTreeViewViewModelArguments<T> {
        public PropertyMixedTreeViewViewModelArguments(
            bool enableAsynchronousComputations,
            IPropertiesConfiguration<T> propertiesConfiguration,
            IForest<T> ancestorsForest,
            IForest<T> descendantsForest,
            IProperty<T, object> nameProperty,
            IProperty<T, object> primaryTypeProperty) {
            AsynchronousComputationsEnabled = enableAsynchronousComputations;
            PropertiesConfiguration = propertiesConfiguration;
            AncestorsForest = ancestorsForest;
            DescendantsForest = descendantsForest;
            NameProperty = nameProperty;
            PrimaryTypeProperty = primaryTypeProperty;

            // Every entity maps to the same environment name until a caller sets its own functor.
            DynamicEnvironmentFunctor = _ => "Default";
            // Returns a nested functor, so validity is asked per call rather than fixed once; by
            // default every entity reports valid.
            EntityIsValidFunctor = x => () => true;
            // Left null, unlike the other functors, so no default exists for help ids or info-box
            // contents.
            HelpIdFunctor = null;
            GeneralInfoBoxContentsFunctor = null;
            // Each type name is its own group key, keeping first-seen order: for example
            // ["A","B","A"] gives group "A" holding two entries, then group "B" holding one.
            OrderAndGroupTypesFunctor = types => types.Select(role => new {Role = role, GroupName = role})
                .GroupBy(x => x.GroupName, x => x.Role);
            // No int count can exceed int.MaxValue, so both thresholds are never passed by
            // default.
            TooManyEntitiesThreshold = int.MaxValue;
            TooManySelectedEntitiesThreshold = int.MaxValue;
        }


        public bool AsynchronousComputationsEnabled {
            get;
        }

        public IPropertiesConfiguration<T> PropertiesConfiguration {
            get;
        }

        public IForest<T> AncestorsForest {
            get;
        }

        public IForest<T> DescendantsForest {
            get;
        }

        public IProperty<T, object> NameProperty {
            get;
        }

        public IProperty<T, object> PrimaryTypeProperty {
            get;
        }


        public Functor<T, string> DynamicEnvironmentFunctor {
            get;
            set;
        }

        public Functor<T, Functor<bool>> EntityIsValidFunctor {
            get;
            set;
        }

        public Functor<IEnumerable<string>, IEnumerable<IGrouping<string, string>>> OrderAndGroupTypesFunctor {
            get;
            set;
        }

        public int TooManyEntitiesThreshold {
            get;
            set;
        }

        public int TooManySelectedEntitiesThreshold {
            get;
            set;
        }

        public Functor<T, IProperty<T, object>, string> HelpIdFunctor {
            get;
            set;
        }

        public Functor<T, IProperty<T, object>, string> GeneralInfoBoxContentsFunctor {
            get;
            set;
        }
    }
}
