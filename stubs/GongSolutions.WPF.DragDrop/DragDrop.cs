// Stand-in for gong-wpf-dragdrop, which can't be had here: the drop-handler interfaces and the
// attached properties IsDragSource, IsDropTarget and DropHandler. A drag source starts a WPF drag of
// the item under the mouse; a drop target asks its handler (IDropTarget) to take the drop, with the
// item's index and the index it would be inserted at. The adorner is recorded, not drawn.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;

[assembly: XmlnsDefinition("urn:gong-wpf-dragdrop", "GongSolutions.Wpf.DragDrop")]

namespace GongSolutions.Wpf.DragDrop
{
    public interface IDragInfo
    {
        int SourceIndex { get; }
    }

    public interface IDropInfo
    {
        object Data { get; }
        int InsertIndex { get; }
        IDragInfo DragInfo { get; }
        Type DropTargetAdorner { get; set; }
        DragDropEffects Effects { get; set; }
    }

    public interface IDropTarget
    {
        void DragEnter(IDropInfo dropInfo);
        void DragOver(IDropInfo dropInfo);
        void DragLeave(IDropInfo dropInfo);
        void Drop(IDropInfo dropInfo);
    }

    public static class DropTargetAdorners
    {
        public static Type Highlight { get; } = typeof(System.Windows.Documents.Adorner);
    }

    public static class DragDrop
    {
        public static readonly DependencyProperty IsDragSourceProperty = DependencyProperty.RegisterAttached(
            "IsDragSource", typeof(bool), typeof(DragDrop), new PropertyMetadata(false, OnIsDragSourceChanged));

        public static readonly DependencyProperty IsDropTargetProperty = DependencyProperty.RegisterAttached(
            "IsDropTarget", typeof(bool), typeof(DragDrop), new PropertyMetadata(false, OnIsDropTargetChanged));

        public static readonly DependencyProperty DropHandlerProperty = DependencyProperty.RegisterAttached(
            "DropHandler", typeof(IDropTarget), typeof(DragDrop));

        public static bool GetIsDragSource(UIElement element) => (bool)element.GetValue(IsDragSourceProperty);
        public static void SetIsDragSource(UIElement element, bool value) => element.SetValue(IsDragSourceProperty, value);
        public static bool GetIsDropTarget(UIElement element) => (bool)element.GetValue(IsDropTargetProperty);
        public static void SetIsDropTarget(UIElement element, bool value) => element.SetValue(IsDropTargetProperty, value);
        public static IDropTarget GetDropHandler(UIElement element) => (IDropTarget)element.GetValue(DropHandlerProperty);
        public static void SetDropHandler(UIElement element, IDropTarget value) => element.SetValue(DropHandlerProperty, value);

        private const string Format = "GongSolutions.Wpf.DragDrop";
        private static DragInfo _pending;

        private class DragInfo : IDragInfo
        {
            public object SourceItem;
            public int SourceIndex { get; set; }
            public Point Start;
        }

        private class DropInfo : IDropInfo
        {
            public object Data { get; set; }
            public int InsertIndex { get; set; }
            public IDragInfo DragInfo { get; set; }
            public Type DropTargetAdorner { get; set; }
            public DragDropEffects Effects { get; set; }
        }

        private static void OnIsDragSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var element = (UIElement)d;
            element.PreviewMouseLeftButtonDown -= DragSource_MouseDown;
            element.PreviewMouseMove -= DragSource_MouseMove;
            if (!(bool)e.NewValue) return;
            element.PreviewMouseLeftButtonDown += DragSource_MouseDown;
            element.PreviewMouseMove += DragSource_MouseMove;
        }

        private static void OnIsDropTargetChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var element = (UIElement)d;
            element.AllowDrop = (bool)e.NewValue;
            element.DragEnter -= DropTarget_DragEnter;
            element.DragOver -= DropTarget_DragOver;
            element.DragLeave -= DropTarget_DragLeave;
            element.Drop -= DropTarget_Drop;
            if (!(bool)e.NewValue) return;
            element.DragEnter += DropTarget_DragEnter;
            element.DragOver += DropTarget_DragOver;
            element.DragLeave += DropTarget_DragLeave;
            element.Drop += DropTarget_Drop;
        }

        /// <summary>
        /// The item container under the given element and its index, or null and -1 outside any item.
        /// </summary>
        private static FrameworkElement ItemAt(ItemsControl items, object source, out int index)
        {
            var container = source is DependencyObject dep
                ? ItemsControl.ContainerFromElement(items, dep) as FrameworkElement
                : null;
            index = container == null ? -1 : items.ItemContainerGenerator.IndexFromContainer(container);
            return container;
        }

        private static void DragSource_MouseDown(object sender, MouseButtonEventArgs e)
        {
            _pending = null;
            if (!(sender is ItemsControl items) || ItemAt(items, e.OriginalSource, out var index) == null) return;
            _pending = new DragInfo
            {
                SourceIndex = index,
                SourceItem = items.Items[index],
                Start = e.GetPosition((IInputElement)sender)
            };
        }

        private static void DragSource_MouseMove(object sender, MouseEventArgs e)
        {
            if (_pending == null || e.LeftButton != MouseButtonState.Pressed) return;
            var moved = e.GetPosition((IInputElement)sender) - _pending.Start;
            if (Math.Abs(moved.X) < SystemParameters.MinimumHorizontalDragDistance &&
                Math.Abs(moved.Y) < SystemParameters.MinimumVerticalDragDistance) return;
            var dragInfo = _pending;
            _pending = null;
            System.Windows.DragDrop.DoDragDrop((DependencyObject)sender, new DataObject(Format, dragInfo),
                DragDropEffects.Move);
        }

        /// <summary>
        /// The drop as the handler sees it: the dragged item and the index it would be inserted at,
        /// after the item under the mouse when the mouse is on that item's lower half.
        /// </summary>
        private static DropInfo Describe(object sender, DragEventArgs e)
        {
            if (!(e.Data.GetData(Format) is DragInfo dragInfo) || !(sender is ItemsControl items)) return null;
            var container = ItemAt(items, e.OriginalSource, out var index);
            var insertIndex = items.Items.Count;
            if (container != null)
                insertIndex = e.GetPosition(container).Y > container.ActualHeight / 2 ? index + 1 : index;
            // Data is always the single item under the mouse when the button was pressed. The
            // library gives a collection instead when several selected items are dragged.
            return new DropInfo
            {
                Data = dragInfo.SourceItem,
                DragInfo = dragInfo,
                InsertIndex = insertIndex,
                Effects = DragDropEffects.None
            };
        }

        private static void Handle(object sender, DragEventArgs e, Action<IDropTarget, IDropInfo> call)
        {
            var handler = GetDropHandler((UIElement)sender);
            var dropInfo = Describe(sender, e);
            e.Effects = DragDropEffects.None;
            e.Handled = true;
            // Without a DropHandler, this stub refuses the drop. gong-wpf-dragdrop instead falls
            // back to its default drop handler, which moves or copies the item itself.
            if (handler == null || dropInfo == null) return;
            call(handler, dropInfo);
            e.Effects = dropInfo.Effects;
        }

        private static void DropTarget_DragEnter(object sender, DragEventArgs e) => Handle(sender, e, (h, i) => h.DragEnter(i));
        private static void DropTarget_DragOver(object sender, DragEventArgs e) => Handle(sender, e, (h, i) => h.DragOver(i));
        private static void DropTarget_DragLeave(object sender, DragEventArgs e) => Handle(sender, e, (h, i) => h.DragLeave(i));
        private static void DropTarget_Drop(object sender, DragEventArgs e) => Handle(sender, e, (h, i) => h.Drop(i));
    }
}
