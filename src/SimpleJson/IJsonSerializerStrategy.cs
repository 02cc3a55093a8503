using System;
using System.CodeDom.Compiler;

namespace SimpleJson
{
	[GeneratedCodeAttribute("simple-json", "1.0.0")]
	public interface IJsonSerializerStrategy
	{
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1007:UseGenericsWhereAppropriate", Justification = "Need to support .NET 2")]
		bool TrySerializeNonPrimitiveObject(object input, out object output);
		object DeserializeObject(object value, Type type);
	}
}
