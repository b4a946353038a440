// Stand-in for HOTween's one-axis plug-ins (Holoville.HOTween.Plugins.PlugVector3X / PlugVector3Y): tween one axis of a Vector3.
namespace Holoville.HOTween.Plugins
{
	public abstract class PlugVector3Axis
	{
		/// <summary>
		/// Axis 0 is x and 1 is y; this stub has no tweening code of its own, and the Tweener stub
		/// reads these fields instead.
		/// </summary>
		internal readonly int axis;
		internal readonly float value;
		internal readonly bool relative;

		internal PlugVector3Axis(int axis, float value, bool relative)
		{
			this.axis = axis;
			this.value = value;
			this.relative = relative;
		}
	}

	public class PlugVector3X : PlugVector3Axis
	{
		public PlugVector3X(float endVal, bool isRelative = false) : base(0, endVal, isRelative)
		{
		}
	}

	public class PlugVector3Y : PlugVector3Axis
	{
		public PlugVector3Y(float endVal, bool isRelative = false) : base(1, endVal, isRelative)
		{
		}
	}
}
