// Namespaces that first-commit files import (using) without calling anything in them.

namespace Welririx.UI.Web.Applets { }
namespace Welririx.Utilities { }
namespace Welririx.Utilities.DataManagement { }
