// Namespaces that some files import although nothing of theirs is used here; declared so the
// imports resolve. Types that join later go to their part (007) under the same names.
namespace VALSAFEN.SharedContext { }
namespace VALSAFEN.Lib.Util { }
namespace VALSAFEN.Lib.IO.Take { }
namespace VALSAFEN.Client.Core.Log { }
namespace DorbeVex.SAgent.Contracts { }
namespace DorbeVex.Shared { }
