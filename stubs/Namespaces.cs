// Stand-in for namespaces the scripts import but take nothing from: UnityEngine.SocialPlatforms, SimpleJSON, SampleClassLibrary, ActionCode.FourWheelDrive.
namespace UnityEngine.SocialPlatforms { internal class NamespacePlaceholder { } }
namespace SimpleJSON { internal class NamespacePlaceholder { } }
namespace SampleClassLibrary { internal class NamespacePlaceholder { } }
namespace ActionCode.FourWheelDrive { internal class NamespacePlaceholder { } }
