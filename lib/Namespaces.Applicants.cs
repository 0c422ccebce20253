// Namespaces that the first-commit files of application information, applicants, the
// characteristic group, contractor licences and external AP information (jobs 11, 12, 13, 20, 21
// and 32) import (using) without calling anything in them.

namespace Welririx.Location { }
namespace Welririx.Log { }
namespace Welririx.Services { }
namespace Welririx.Workflow { }
