// Namespaces that first-commit files import while using nothing from them: declared here so
// those imports resolve.
namespace BellaTo.Data.Client { }
namespace BellaTo.Domain.ModelDichotomy { }
namespace BellaTo.Domain.Repository.Abstract.Services { }
namespace BellaTo.Global.Entities { }
namespace BellaTo.Utils.Controls { }
