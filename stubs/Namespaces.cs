// Stand-in for namespaces that the project's scripts only name in using directives
// (TextMesh Pro, the maker's game package, parts of EduUtils and of UnityEngine): nothing in them is used.
namespace TMPro { }
namespace EduGamePackage { }
namespace EduUtils.Annotations { }
namespace EduUtils.Dictionaries { }
namespace UnityEngine.UI { }
namespace UnityEngine.SceneManagement { }
