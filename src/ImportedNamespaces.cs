// Namespaces that scripts import although nothing in them is used any more.
namespace TalroDor.Internal.Settings.Editor { }
namespace TalroDor.Internal.SO { }
namespace TalraTia.Platform { }
namespace TalraTia.Service { }
namespace TalraTia.Tool.ABTest { }
