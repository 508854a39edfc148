/*
 * Pairs template text with a model type as the cache key, so the print service compiles each
 * distinct text once per type. Equality compares the text ordinally and the types by Equals. The
 * hash multiplies the text hash by 397 and XORs in the type hash, with null parts counting as 0.
 */
using System;

namespace LoyaltyProgramEngine.Razor
{
	internal sealed class TemplateCacheKey : IEquatable<TemplateCacheKey>
	{
		public string Template { get; private set; }
		public Type ModelType { get; private set; }

		public TemplateCacheKey(string template, Type modelType)
		{
			Template = template;
			ModelType = modelType;
		}

		public bool Equals(TemplateCacheKey obj)
		{
			if (obj == null)
			{
				return false;
			}

			if (ReferenceEquals(this, obj))
			{
				return true;
			}

			return string.Equals(Template, obj.Template) && object.Equals(ModelType, obj.ModelType);
		}

		public override bool Equals(object obj)
		{
			if (obj == null)
			{
				return false;
			}

			if (ReferenceEquals(this, obj))
			{
				return true;
			}

			return obj is TemplateCacheKey && Equals((TemplateCacheKey) obj);
		}

		public override int GetHashCode()
		{
			return ((Template != null) ? Template.GetHashCode() : 0) *397 ^ ((ModelType != null) ? ModelType.GetHashCode() : 0);
		}
	}
}
