// Stand-in for TMPro, SimpleJSON and SFB: imported by src/ but unused. A namespace seen from another
// assembly needs a type in it, hence one internal placeholder each.
namespace TMPro { internal class Placeholder { } }
namespace SimpleJSON { internal class Placeholder { } }
namespace SFB { internal class Placeholder { } }
