// Stands in for the Unity engine: attributes, assets and the visual components, which only keep their values.
using System;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute { }

	public class PropertyAttribute : Attribute { }

	public class HeaderAttribute : PropertyAttribute
	{
		public HeaderAttribute(string header) { }
	}

	public class SpaceAttribute : PropertyAttribute
	{
		public SpaceAttribute(float height) { }
	}

	public class HideInInspector : Attribute { }

	public class ExecuteInEditMode : Attribute { }

	public class DisallowMultipleComponent : Attribute { }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute
	{
		internal Type type;

		public RequireComponent(Type requiredComponent) { type = requiredComponent; }
	}

	public enum TextAnchor { UpperCenter, UpperRight, MiddleCenter }

	public class TextAsset : Object
	{
		public TextAsset(string text) { this.text = text; }

		public string text { get; }
	}

	public class Texture : Object { }

	public class Texture2D : Texture
	{
		/// <summary>
		/// SetPixels and Apply do nothing in this stub, while in Unity they write the texture's
		/// pixels and upload them to the GPU.
		/// </summary>
		public void SetPixels(Color[] colors) { }

		public void Apply(bool updateMipmaps) { }
	}

	public class Sprite : Object { }

	public class Font : Object { }

	public class AnimationCurve { }

	public class SpriteRenderer : Component
	{
		public Color color = Color.white;
	}

	public class ParticleSystem : Component
	{
		public EmissionModule emission { get { return new EmissionModule(); } }

		public void Play() { }

		public struct EmissionModule
		{
			public MinMaxCurve rate { set { } }
		}

		public struct MinMaxCurve
		{
			public MinMaxCurve(float min, float max) { }
		}
	}
}
