// Stand-in for Unity (UnityEngine.Animations and UnityEngine.UI): the constraint keeps its axes;
// nothing animates. The scripts name UnityEngine.UI and use nothing in it.
using System;

namespace UnityEngine.Animations
{
    [Flags]
    public enum Axis { None = 0, X = 1, Y = 2, Z = 4 }

    public class RotationConstraint : Behaviour
    {
        public Axis rotationAxis = Axis.X | Axis.Y | Axis.Z;
    }
}

namespace UnityEngine.UI { }
