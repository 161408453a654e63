using System;

namespace GooglePlayMediation
{
	/// <summary>
	/// Attribute used to annotate MonoPInvokeCallback methods.
	/// </summary>
	public sealed class MonoPInvokeCallbackAttribute : Attribute
	{
		/// <summary>
		/// Marker attribute only; the Type argument is taken but not stored.
		/// </summary>
		public MonoPInvokeCallbackAttribute(Type type)
		{
		}
	}
}
