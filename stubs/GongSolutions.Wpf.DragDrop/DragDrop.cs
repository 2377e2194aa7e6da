// Stand-in for the WPF drag-and-drop library (GongSolutions.Wpf.DragDrop): a list whose items are a drag source
// and a drop target lets an item be dragged to another place in the same list.
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace GongSolutions.Wpf.DragDrop
{
    public static class DragDrop
    {
        public static readonly DependencyProperty IsDragSourceProperty = DependencyProperty.RegisterAttached(
            "IsDragSource", typeof(bool), typeof(DragDrop), new PropertyMetadata(false, IsDragSourceChanged));

        public static readonly DependencyProperty IsDropTargetProperty = DependencyProperty.RegisterAttached(
            "IsDropTarget", typeof(bool), typeof(DragDrop), new PropertyMetadata(false, IsDropTargetChanged));

        private static object _dragged;

        public static void SetIsDragSource(UIElement element, bool value) => element.SetValue(IsDragSourceProperty, value);

        public static void SetIsDropTarget(UIElement element, bool value) => element.SetValue(IsDropTargetProperty, value);

        private static void IsDragSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is ItemsControl list)
            {
                list.PreviewMouseLeftButtonDown -= MouseDown;
                list.PreviewMouseMove -= MouseMove;
                if ((bool)e.NewValue)
                {
                    list.PreviewMouseLeftButtonDown += MouseDown;
                    list.PreviewMouseMove += MouseMove;
                }
            }
        }

        private static void IsDropTargetChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is ItemsControl list)
            {
                list.AllowDrop = (bool)e.NewValue;
                list.Drop -= Drop;
                if ((bool)e.NewValue)
                {
                    list.Drop += Drop;
                }
            }
        }

        private static void MouseDown(object sender, MouseButtonEventArgs e)
        {
            _dragged = ItemUnder((ItemsControl)sender, e.OriginalSource as DependencyObject);
        }

        private static void MouseMove(object sender, MouseEventArgs e)
        {
            // The drag starts on the first move with the button held; the library first waits for
            // the pointer to pass the system drag threshold.
            if (_dragged != null && e.LeftButton == MouseButtonState.Pressed)
            {
                var dragged = _dragged;
                _dragged = null;
                System.Windows.DragDrop.DoDragDrop((DependencyObject)sender, new DataObject(typeof(DragDrop), dragged), DragDropEffects.Move);
            }
        }

        private static void Drop(object sender, DragEventArgs e)
        {
            var list = (ItemsControl)sender;
            var dragged = e.Data.GetData(typeof(DragDrop));
            var items = (IList)list.ItemsSource ?? list.Items;
            var target = ItemUnder(list, e.OriginalSource as DependencyObject);
            // Only reorders within one list, at the target's index; the library's default handler
            // also moves items between lists.
            if (dragged == null || !items.Contains(dragged) || target == null || Equals(target, dragged))
            {
                return;
            }
            int index = items.IndexOf(target);
            items.Remove(dragged);
            items.Insert(index, dragged);
        }

        private static object ItemUnder(ItemsControl list, DependencyObject source)
        {
            while (source != null && !(source is ItemsControl))
            {
                var item = list.ItemContainerGenerator.ItemFromContainer(source);
                if (item != DependencyProperty.UnsetValue)
                {
                    return item;
                }
                source = VisualTreeHelper.GetParent(source);
            }
            return null;
        }
    }
}
