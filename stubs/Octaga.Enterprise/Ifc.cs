// Stands in for Octaga.Enterprise.Ifc (the Octaga 3D renderer's IFC objects): products with a GUID,
// a colour that can be set and reset, show/hide state and extents.
using System.Drawing;
using Octaga.Enterprise.Math;

namespace Octaga.Enterprise.Ifc
{
    public class IfcProduct : SelectableObject
    {
        private readonly RenderGroup solid = new RenderGroup();
        private readonly RenderGroup wired = new RenderGroup();
        private Color? color;

        public IfcProduct()
        {
        }

        public IfcProduct(string guid, Color originalColor, AABB extents)
        {
            Guid = guid;
            OriginalColor = originalColor;
            Extents = extents;
        }

        public string Guid { get; }

        public Color OriginalColor { get; } = Color.LightGray;

        public AABB Extents { get; } = new AABB(new Vec3(), new Vec3());

        public Color GetColor() => color ?? OriginalColor;

        public void SetColor(Color newColor) => color = newColor;

        public void ResetColor() => color = null;

        public RenderGroup Solid() => solid;

        public RenderGroup Wired() => wired;

        /// <summary>
        /// Moves the avatar to look at the product's extents from the front.
        /// </summary>
        public void LookAt()
        {
            if (Model == null) return;
            var viewpoint = Model.CreateParametricObject<Viewpoint>();
            viewpoint.CenterOfRotation = Extents.Center;
            var distance = System.Math.Max(Extents.Size.Length(), 1f) / (float)System.Math.Tan(viewpoint.FieldOfView / 2);
            viewpoint.Position = Extents.Center + new Vec3(0, -distance, 0);
            viewpoint.Orientation = new Rotation4(1, 0, 0, (float)(System.Math.PI / 2));
            viewpoint.Bind();
        }

        public string GetTypeName() => GetType().Name;
    }

    public class IfcSite : IfcProduct
    {
    }

    public class IfcBuilding : IfcProduct
    {
    }

    public class IfcSpace : IfcProduct
    {
    }
}
