// Namespaces that the first-commit files of status codes, status changes, status checks and the
// supervisor override (jobs 7, 16, 17, 18 and 26) import (using) without calling anything in them.

namespace Welririx.UI.Web.Configuration { }
namespace Welririx.UI.Web.DataBinding { }
namespace Welririx.UI.Web.Internals { }
namespace Welririx.Core.Document { }
