using System.Collections.Generic;
using System.Linq;
using Infrastructure.Syntax;
using static Infrastructure.Syntax.Result;
using Integration.Concepts.Syntax;
using Maybe = Infrastructure.Syntax.Maybe;
using static Infrastructure.Syntax.MaybeExtensions;
using static Infrastructure.Syntax.YieldExtensions;

namespace Desktop.Common.Registry
{
	/// <summary> Represents a registry path (using "\" as separator) starting from the root node and recursively pointing to more nested nodes.              </summary>
	/// <example>
	/// "HKEY_CURRENT_USER\Software\MyGDLApp\" root key having a "MyGDLApp" registry value which indicates that this path is valid.
	/// We're assuming here that every registry path is valid and has a value, meaning that the non-existence of a registry value is an error and not a case of being an empty path.
	/// </example>
	public class RegistryKeyPath
	{
		/// <summary> The root node names of a registry path. </summary>
		public static string[] RootNodeNames { get; } = new []
		{ "HKEY_CURRENT_USER", "HKEY_CLASSES_ROOT", "HKEY_LOCAL_MACHINE", "HKEY_USERS", "HKEY_CURRENT_CONFIG" };

		/// <summary> The name of the registry path node. </summary>
		public string RegistryKey { get; private set; }

		/// <summary> The parent registry node of this registry path node. </summary>
		public Maybe<RegistryKeyPath> Parent { get; private set; }

		/// <summary> Gets the stringified path with all nodes from the root node to this node, with each node separated by a <s>"\"</s>. </summary>
		public string FullPath => Parent.Take(x => x.FullPath + "\\" + RegistryKey).Else(() => RegistryKey);

		private RegistryKeyPath() { }

		/// <summary> Create a <see cref="RegistryKeyPath"/> from a string path with all nodes from the root node to this node, with each node separated by a <s>\.</s> </summary>
		/// <param name="fullPath"> The full path string. </param>
		public static Result<RegistryKeyPath> Create(string fullPath) {
			// Parsing splits off the last node and recurses on the rest, so the root is resolved
			// first.
			var separatorPosition = fullPath.LastIndexOf('\\');

			// Position 0 (a leading backslash) or no separator is treated as a lone root name.
			if (separatorPosition > 0) {
				// Any error from a parent, such as a bad root, is passed up unchanged.
				var p = Create(fullPath.Substring(0, separatorPosition));
				return p.HasValue
					? Result<RegistryKeyPath>.OK(new RegistryKeyPath {
						RegistryKey = fullPath.Substring(separatorPosition + 1, fullPath.Length - separatorPosition - 1),
						Parent = Maybe.AThing(p.Value)
					})
					: Result<RegistryKeyPath>.Error(p.Exception);
			}
			
			else return RootNodeNames.Contains(fullPath)
				? OK(new RegistryKeyPath { RegistryKey = fullPath, Parent = Maybe<RegistryKeyPath>.Nothing })
				: Result<RegistryKeyPath>.Error("The root key should be one of the following:\n" + string.Join(", ", RootNodeNames));
		}

		/// <summary>
		/// Lists nodes from the root down to this one, each parent before its children.
		/// </summary>
		private IEnumerable<RegistryKeyPath> StartingFromRoot => Parent.Take(x => x.StartingFromRoot.Concat(Yield(this))).Else(Yield(this));
	}
}
