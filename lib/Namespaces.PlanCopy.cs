// Namespaces that the first-commit files of the plan copy dialogs (job 24) import (using) without
// calling anything in them.

namespace Welririx.Core.Server { }
namespace Welririx.CDR.BusinessServices { }
namespace Welririx.CDR.BusinessRuleService { }
