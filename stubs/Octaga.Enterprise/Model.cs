// Stands in for the scene model of Octaga.Enterprise (a 3D renderer no registry serves here): a
// plain object tree with named objects, show/hide and colour state, viewpoints, clip planes,
// navigation settings and selection events; nothing is rendered and no model file is parsed.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Octaga.Enterprise.Math;

namespace Octaga.Enterprise
{
    public class ParametricObject
    {
        internal Model Model { get; set; }

        public string Text { get; set; }

        public ParametricObject Parent { get; private set; }

        public List<ParametricObject> Children { get; } = new List<ParametricObject>();

        public void AddChild(ParametricObject child)
        {
            child.Parent?.RemoveChild(child);
            child.Parent = this;
            Children.Add(child);
        }

        public void RemoveChild(ParametricObject child)
        {
            if (Children.Remove(child)) child.Parent = null;
        }

        internal IEnumerable<ParametricObject> DescendantsAndSelf()
        {
            yield return this;
            foreach (var descendant in Children.SelectMany(c => c.DescendantsAndSelf())) yield return descendant;
        }
    }

    public class SelectableObject : ParametricObject
    {
        public bool IsSelected { get; private set; }

        /// <summary>
        /// Selects the object as a pick in the view would: BeforeSelect may cancel, AfterSelect follows.
        /// </summary>
        public void Select() => Model?.SelectionTool.Pick(this);

        public void Deselect()
        {
            if (!IsSelected) return;
            IsSelected = false;
            Model?.SelectionTool.Cleared(this);
        }

        internal void SetSelected(bool selected) => IsSelected = selected;
    }

    /// <summary>
    /// The solid or the wireframe geometry of an object or of the whole model.
    /// </summary>
    public class RenderGroup
    {
        public bool Hidden { get; private set; }

        public void Show() => Hidden = false;

        public void Hide() => Hidden = true;
    }

    public class StreamingProject : ParametricObject
    {
        public float Threshold { get; set; }

        public bool IsActive { get; internal set; }
    }

    public class ClipPlane : ParametricObject
    {
        public Vec4 Plane { get; set; }
    }

    public class Avatar
    {
        public Vec3 Position { get; set; } = new Vec3();

        public Rotation4 Orientation { get; set; } = new Rotation4(0, 0, 1, 0);
    }

    public class Viewpoint : ParametricObject
    {
        public Vec3 CenterOfRotation { get; set; }

        public float FieldOfView { get; set; } = (float)(System.Math.PI / 4);

        public Vec3 Position { get; set; } = new Vec3();

        public Rotation4 Orientation { get; set; } = new Rotation4(0, 0, 1, 0);

        /// <summary>
        /// Makes this the current viewpoint: the avatar moves to its position and orientation.
        /// </summary>
        public void Bind()
        {
            if (Model == null) return;
            var navigation = Model.GetNavigationObject();
            navigation.AvatarObject.Position = new Vec3(Position);
            navigation.AvatarObject.Orientation = Orientation;
            Model.BoundViewpoint = this;
        }
    }

    public class Navigation
    {
        public string[] AvailableTypes { get; } = { "WALK", "FLY", "EXAMINE", "SPIN", "PAN", "LOOKAT", "NONE" };

        public string[] AvailableTransitionTypes { get; } = { "ANIMATE", "TELEPORT" };

        public string CurrentType { get; set; } = "EXAMINE";

        public string CurrentTransitionType { get; set; } = "ANIMATE";

        public float TransitionTime { get; set; } = 1f;

        public bool CollisionDetection { get; set; }

        public bool Headlight { get; set; } = true;

        public Avatar AvatarObject { get; } = new Avatar();
    }

    public class ModelEventArgs : EventArgs
    {
        public ModelEventArgs(ParametricObject parametricObject)
        {
            ParametricObject = parametricObject;
        }

        public ParametricObject ParametricObject { get; }
    }

    public class ModelCancelEventArgs : CancelEventArgs
    {
        public ModelCancelEventArgs(ParametricObject parametricObject)
        {
            ParametricObject = parametricObject;
        }

        public ParametricObject ParametricObject { get; }
    }

    public class SelectObject
    {
        private readonly Model model;

        internal SelectObject(Model model)
        {
            this.model = model;
        }

        public event EventHandler<ModelCancelEventArgs> BeforeSelect;

        public event EventHandler<ModelEventArgs> AfterSelect;

        internal void Pick(SelectableObject target)
        {
            var before = new ModelCancelEventArgs(target);
            BeforeSelect?.Invoke(model, before);
            if (before.Cancel) return;

            model.Selected?.SetSelected(false);
            target.SetSelected(true);
            model.Selected = target;
            AfterSelect?.Invoke(model, new ModelEventArgs(target));
        }

        internal void Cleared(SelectableObject target)
        {
            if (model.Selected == target) model.Selected = null;
            AfterSelect?.Invoke(model, new ModelEventArgs(null));
        }
    }

    public class NavigationMode
    {
        private readonly SelectObject selectObject;

        internal NavigationMode(SelectObject selectObject)
        {
            this.selectObject = selectObject;
        }

        public SelectObject SelectObject() => selectObject;
    }

    public class Model : IDisposable
    {
        private readonly ParametricObject root = new ParametricObject();
        private readonly Dictionary<string, ParametricObject> named = new Dictionary<string, ParametricObject>();
        private readonly RenderGroup solid = new RenderGroup();
        private readonly RenderGroup wired = new RenderGroup();
        private readonly Navigation navigation = new Navigation();
        private readonly NavigationMode navigationMode;

        internal Model(string url)
        {
            Url = url;
            root.Model = this;
            SelectionTool = new SelectObject(this);
            navigationMode = new NavigationMode(SelectionTool);
            root.AddChild(new StreamingProject { Model = this, IsActive = true, Text = url });
        }

        public string Url { get; }

        internal SelectObject SelectionTool { get; }

        internal SelectableObject Selected { get; set; }

        internal Viewpoint BoundViewpoint { get; set; }

        internal ParametricObject[] ZoomedTo { get; private set; } = new ParametricObject[0];

        public bool IsDisposed { get; private set; }

        public RenderGroup Solid() => solid;

        public RenderGroup Wired() => wired;

        public Navigation GetNavigationObject() => navigation;

        public NavigationMode NavigationMode() => navigationMode;

        public ParametricObject GetRootObject() => root;

        public T[] GetObjectsByType<T>() where T : ParametricObject => root.DescendantsAndSelf().OfType<T>().ToArray();

        /// <summary>
        /// The objects whose type has the name (Octaga's own or an IFC class name, any case).
        /// </summary>
        public ParametricObject[] GetObjectsByType(string typeName) =>
            root.DescendantsAndSelf().Where(o => string.Equals(o.GetType().Name, typeName, StringComparison.OrdinalIgnoreCase)).ToArray();

        public SelectableObject GetSelectedObject() => Selected;

        /// <summary>
        /// The object registered under the name or, for IFC products, found by GUID; null if none.
        /// </summary>
        public ParametricObject GetNamedObject(string name)
        {
            if (name == null) return null;
            if (named.TryGetValue(name, out var found)) return found;
            return root.DescendantsAndSelf().OfType<Ifc.IfcProduct>().FirstOrDefault(p => p.Guid == name);
        }

        public void UpdateNamedObject(string name, ParametricObject value)
        {
            if (value == null) named.Remove(name);
            else named[name] = value;
        }

        public T CreateParametricObject<T>() where T : ParametricObject
        {
            var created = (T)Activator.CreateInstance(typeof(T), true);
            created.Model = this;
            return created;
        }

        public void ZoomTo(ParametricObject[] objects)
        {
            ZoomedTo = objects?.Where(o => o != null).ToArray() ?? new ParametricObject[0];
        }

        public void Dispose()
        {
            IsDisposed = true;
            named.Clear();
            root.Children.Clear();
        }
    }
}
