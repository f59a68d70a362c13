/*
 * Serializable collision shape descriptions that share a Position and report their kind through
 * the abstract Type property, so callers can switch on eCollisionShapeType instead of testing the
 * runtime class. Each subclass stores only the dimensions its kind needs: 3D size and rotation for
 * the box; radius for the sphere and disc; radius, height and direction for the capsule; length,
 * thickness and direction for the ray; 2D size and a single angle for the rectangle; radius, angle
 * and direction for the cone. Only the capsule and the ray contain logic beyond storing values.
 */
using UnityEngine;

namespace Zensator.Game
{
    [System.Serializable]
    public abstract class JCollisionShape
    {
        public abstract eCollisionShapeType Type { get; }

        public Vector3 Position 
        {
            get => _position;
            set => _position = value; 
        }

        /// <summary>
        /// Protected backing field, so subclasses can read and write the position directly as well
        /// as through Position.
        /// </summary>
        protected Vector3 _position;
    }

    [System.Serializable]
    public class JCollisionShape_Box : JCollisionShape
    {
        public override eCollisionShapeType Type => eCollisionShapeType.Box;

        public Vector3 Size
        {
            get => _size;
            set => _size = value;
        }

        public Quaternion Rotation
        {
            get => _rotation;
            set => _rotation = value;
        }

        protected Vector3 _size;
        protected Quaternion _rotation;
    }

    [System.Serializable]
    public class JCollisionShape_Sphere : JCollisionShape
    {
        public override eCollisionShapeType Type => eCollisionShapeType.Sphere;

        public float Radius
        {
            get => _radius;
            set => _radius = value;
        }

        protected float _radius;
    }

    [System.Serializable]
    public class JCollisionShape_Capsule : JCollisionShape
    {
        public override eCollisionShapeType Type => eCollisionShapeType.Capsule;

        /// <summary>
        /// Radius, Height and Direction are plain public fields rather than properties, unlike the
        /// other shapes, so they are set without going through accessors.
        /// </summary>
        public float Radius;

        public float Height;

        public int Direction;

        /// <summary>
        /// index 0 : 위
        /// index 1 : 아래
        /// </summary>
        public Vector3 GetPoint(int index)
        {
            // Index 0 gives the top point and every other index the bottom one. Both are offset by
            // the full Height along world up, not half of it, so Position (0,1,0) with Height 2
            // gives (0,3,0) and (0,-1,0).
            if (index == 0)
            {
                return Position + Vector3.up * Height;
            }
            
            return Position - Vector3.up * Height;
        }
    }

    [System.Serializable]
    public class JCollisionShape_Ray : JCollisionShape
    {
        public override eCollisionShapeType Type
        {
            get
            {
                // Any non-zero thickness, negative included, makes the ray report VolumeRay;
                // exactly 0 keeps it a plain Ray.
                if (_thickness != 0.0f)
                    return eCollisionShapeType.VolumeRay;

                return eCollisionShapeType.Ray;
            }
        }

        public float Length
        {
            get => _length;
            set => _length = value;
        }

        public float Thickness
        {
            get => _thickness;
            set => _thickness = value;
        }

        public Vector3 Direction
        {
            get => _direction;
            set => _direction = value;
        }

        protected float _length;
        protected float _thickness;
        protected Vector3 _direction;
    }

    [System.Serializable]
    public class JCollisionShape_Rect : JCollisionShape
    {
        public override eCollisionShapeType Type => eCollisionShapeType.RectArea;

        public Vector2 Size
        {
            get => _size;
            set => _size = value;
        }

        public float Rotation
        {
            get => _rotation;
            set => _rotation = value;
        }

        protected Vector2 _size;
        protected float _rotation;
    }

    [System.Serializable]
    public class JCollisionShape_Disc : JCollisionShape
    {
        public override eCollisionShapeType Type => eCollisionShapeType.DiscArea;

        public float Radius
        {
            get => _radius;
            set => _radius = value;
        }

        protected float _radius;
    }

    [System.Serializable]
    public class JCollisionShape_Cone : JCollisionShape
    {
        public override eCollisionShapeType Type => eCollisionShapeType.ConeArea;

        public float Radius
        {
            get => _radius;
            set => _radius = value;
        }

        public float Angle
        {
            get => _angle;
            set => _angle = value;
        }

        public Vector3 Direction
        {
            get => _direction;
            set => _direction = value;
        }

        protected float _radius;
        protected float _angle;
        protected Vector3 _direction;
    }
}
