// Stand-in for System.Windows.Interactivity of the Blend SDK, which no package registry serves:
// a behavior attached to an element through Interaction.Behaviors in XAML.
using System.Collections.Specialized;

namespace System.Windows.Interactivity
{
    /// <summary>
    /// A Freezable, so that bindings on a behavior find the data context of its element.
    /// </summary>
    public abstract class Behavior : Freezable
    {
        internal abstract void Attach(DependencyObject associatedObject);

        protected override Freezable CreateInstanceCore()
        {
            return (Freezable)Activator.CreateInstance(GetType());
        }
    }

    public abstract class Behavior<T> : Behavior where T : DependencyObject
    {
        public T AssociatedObject { get; private set; }

        internal override void Attach(DependencyObject associatedObject)
        {
            AssociatedObject = (T)associatedObject;
            OnAttached();
        }

        protected virtual void OnAttached()
        {
        }
    }

    public static class Interaction
    {
        // Registered under another name, so that XAML adds to the collection that GetBehaviors
        // makes instead of setting the property.
        private static readonly DependencyProperty BehaviorsProperty =
            DependencyProperty.RegisterAttached("ShadowBehaviors", typeof(FreezableCollection<Behavior>), typeof(Interaction));

        public static FreezableCollection<Behavior> GetBehaviors(DependencyObject element)
        {
            var behaviors = (FreezableCollection<Behavior>)element.GetValue(BehaviorsProperty);
            if (behaviors == null)
            {
                behaviors = new FreezableCollection<Behavior>();
                element.SetValue(BehaviorsProperty, behaviors);
                ((INotifyCollectionChanged)behaviors).CollectionChanged += (sender, e) =>
                {
                    foreach (Behavior behavior in e.NewItems ?? new Behavior[0])
                    {
                        behavior.Attach(element);
                    }
                };
            }
            return behaviors;
        }
    }
}
