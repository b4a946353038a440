// Stand-in for HOTween's Tweener: moves named properties or fields (float, Vector3, Color) of a target by reflection.
using System;
using System.Collections.Generic;
using System.Reflection;
using Holoville.HOTween.Plugins;
using UnityEngine;

namespace Holoville.HOTween
{
	public class Tweener : ABSTweenComponent
	{
		sealed class Property
		{
			public string name;
			public object value;
			public bool relative;
			public object start;
			public object end;
		}

		readonly object target;
		readonly float duration;
		readonly List<Property> properties = new List<Property>();
		internal float shakeAmplitude;
		internal float shakePeriod;

		internal Tweener(object target, float duration, TweenParms parms)
		{
			this.target = target;
			this.duration = duration;
			delay = parms.delay;
			loops = parms.loops;
			loopType = parms.loopType;
			onComplete = parms.onComplete;
			foreach (var prop in parms.props)
			{
				properties.Add(new Property { name = prop.Item1, value = prop.Item2, relative = prop.Item3 });
			}
		}

		internal override float Duration
		{
			get { return duration; }
		}

		internal override bool TargetGone
		{
			get { return target is UnityEngine.Object o && o == null; }
		}

		internal override bool IsLinkedTo(object target)
		{
			return this.target == target;
		}

		// The start values are read when the tween starts (after its delay), and the end values follow from them.
		internal override void Begin()
		{
			foreach (Property p in properties)
			{
				p.start = Get(p.name);
				if (p.value is PlugVector3Axis plug)
				{
					Vector3 v = (Vector3)p.start;
					float from = plug.axis == 0 ? v.x : v.y;
					float to = plug.relative || p.relative ? from + plug.value : plug.value;
					p.end = plug.axis == 0 ? new Vector3(to, v.y, v.z) : new Vector3(v.x, to, v.z);
				}
				else
				{
					object value = p.start is float ? Convert.ToSingle(p.value) : p.value;
					p.end = p.relative ? Lerp(p.start, value, 1f, true) : value;
				}
			}
		}

		internal override void Render(float t)
		{
			// Progress is linear in this stub: HOTween's ease types are not applied, so every
			// tween moves at a constant rate.
			float progress = duration > 0f ? Math.Clamp(t / duration, 0f, 1f) : 1f;
			foreach (Property p in properties)
			{
				if (shakePeriod > 0f)
				{
					float swing = shakeAmplitude * (1f - progress) * (float)Math.Sin(2.0 * Math.PI * t / shakePeriod);
					Set(p.name, Lerp(p.start, p.value, swing, true));
				}
				else
				{
					Set(p.name, Lerp(p.start, p.end, progress, false));
				}
			}
		}

		// a + (b - a) * k; with add set, a + b * k.
		static object Lerp(object a, object b, float k, bool add)
		{
			switch (a)
			{
				case float f:
					return f + ((float)b - (add ? 0f : f)) * k;
				case Vector3 v:
					return v + ((Vector3)b - (add ? Vector3.zero : v)) * k;
				case Color c:
					Color e = (Color)b;
					Color s = add ? Color.clear : c;
					return new Color(c.r + (e.r - s.r) * k, c.g + (e.g - s.g) * k, c.b + (e.b - s.b) * k, c.a + (e.a - s.a) * k);
				default:
					// Only float, Vector3 and Color members can be tweened here; other types
					// HOTween supports, such as int or Quaternion, throw instead.
					throw new NotSupportedException("HOTween stand-in cannot tween " + a?.GetType().Name);
			}
		}

		const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

		object Get(string name)
		{
			PropertyInfo property = target.GetType().GetProperty(name, Members);
			return property != null ? property.GetValue(target) : Field(name).GetValue(target);
		}

		void Set(string name, object value)
		{
			PropertyInfo property = target.GetType().GetProperty(name, Members);
			if (property != null)
			{
				property.SetValue(target, value);
			}
			else
			{
				Field(name).SetValue(target, value);
			}
		}

		FieldInfo Field(string name)
		{
			return target.GetType().GetField(name, Members) ?? throw new MissingMemberException(target.GetType().Name, name);
		}
	}
}
