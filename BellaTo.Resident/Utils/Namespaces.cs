// Namespaces that first-commit files import while using nothing from them: declared here so
// those imports resolve.
namespace BellaTo.Resident.Models { }
namespace BellaTo.Domain.Enums { }
namespace BellaTo.Domain.Request { }
