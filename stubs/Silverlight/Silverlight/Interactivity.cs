// Stand-in for System.Windows.Interactivity (the Blend behaviours library): behaviours attached to an element through the
// collection that Interaction.GetBehaviors keeps on it.
using System.Collections.ObjectModel;

namespace System.Windows.Interactivity
{
    public abstract class Behavior
    {
        public DependencyObject AssociatedObject { get; private set; }

        internal void Attach(DependencyObject element)
        {
            AssociatedObject = element;
            OnAttached();
        }

        protected virtual void OnAttached()
        {
        }
    }

    /// <summary>The behaviours of one element; a behaviour added here is attached to it.</summary>
    public class BehaviorCollection : Collection<Behavior>
    {
        private readonly DependencyObject owner;

        internal BehaviorCollection(DependencyObject owner)
        {
            this.owner = owner;
        }

        protected override void InsertItem(int index, Behavior item)
        {
            base.InsertItem(index, item);
            item.Attach(owner);
        }
    }

    public static class Interaction
    {
        private static readonly DependencyProperty BehaviorsProperty =
            DependencyProperty.RegisterAttached("Behaviors", typeof(BehaviorCollection), typeof(Interaction));

        /// <summary>The element's behaviours, made empty on first use.</summary>
        public static BehaviorCollection GetBehaviors(DependencyObject element)
        {
            BehaviorCollection behaviors = (BehaviorCollection)element.GetValue(BehaviorsProperty);
            if (behaviors == null) element.SetValue(BehaviorsProperty, behaviors = new BehaviorCollection(element));
            return behaviors;
        }
    }
}
