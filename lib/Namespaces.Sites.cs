// Namespaces that the first-commit files of the change of sites, the associated-site select and
// the browser information (jobs 14, 15 and 33) import (using) without calling anything in them.
namespace Welririx.Core.BusinessRules { }
namespace Welririx.Core.Extension { }
namespace Welririx.Core.Geospatial { }
namespace Welririx.Core.Process { }
namespace Welririx.UI.ServerControls { }
