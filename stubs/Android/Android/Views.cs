// Stands in for Android.Views and Android.Views.InputMethods of Mono.Android: a tree of views that keeps its
// properties and children and draws nothing.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;

namespace Android.Views
{
    public enum ViewStates
    {
        Visible = 0,
        Invisible = 4,
        Gone = 8,
    }

    public enum MotionEventActions
    {
        Down = 0,
        Up = 1,
        Move = 2,
    }

    public class MotionEvent : Java.Lang.Object
    {
        public MotionEvent(MotionEventActions action)
        {
            Action = action;
        }

        public MotionEventActions Action { get; }
    }

    public class View : Java.Lang.Object
    {
        public View(Context context)
        {
            Context = context;
        }

        public Context Context { get; }

        public ViewGroup.LayoutParams LayoutParameters { get; set; }

        public ViewStates Visibility { get; set; }

        public ViewGroup Parent { get; internal set; }

        public Drawable Background { get; set; }

        /// <summary>
        /// Settable here; on Android the width and height come from layout and are read-only.
        /// </summary>
        public int Width { get; set; }

        public int Height { get; set; }

        public bool HasFocus { get; private set; }

        public event EventHandler Click;

        /// <summary>
        /// Always succeeds; Android grants focus only to a focusable, visible view and returns
        /// false otherwise.
        /// </summary>
        public bool RequestFocus() => HasFocus = true;

        public void SetBackgroundColor(Color color) => Background = new ColorDrawable(color);

        /// <summary>
        /// A tap on this view.
        /// </summary>
        public bool PerformClick()
        {
            Click?.Invoke(this, EventArgs.Empty);
            return Click != null;
        }
    }

    public class ViewGroup : View
    {
        public ViewGroup(Context context)
            : base(context)
        {
        }

        public List<View> Children { get; } = new List<View>();

        public void AddView(View child)
        {
            Children.Add(child);
            child.Parent = this;
        }

        public void RemoveView(View child)
        {
            Children.Remove(child);
            child.Parent = null;
        }

        public virtual bool OnInterceptTouchEvent(MotionEvent ev) => false;

        /// <summary>
        /// Draws this view and its children onto canvas.
        /// </summary>
        public void Draw(Canvas canvas) => DispatchDraw(canvas);

        /// <summary>
        /// Empty, so no child is drawn unless a subclass overrides it; Android's ViewGroup draws
        /// its children here.
        /// </summary>
        protected virtual void DispatchDraw(Canvas canvas)
        {
        }

        public class LayoutParams : Java.Lang.Object
        {
            public const int MatchParent = -1;
            public const int WrapContent = -2;

            public LayoutParams(int width, int height)
            {
                Width = width;
                Height = height;
            }

            public int Width { get; set; }

            public int Height { get; set; }
        }
    }
}

namespace Android.Views.InputMethods
{
    public enum ImeAction
    {
        Unspecified = 0,
        None = 1,
        Go = 2,
        Search = 3,
        Send = 4,
        Next = 5,
        Done = 6,
    }
}
