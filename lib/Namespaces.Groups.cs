// Namespaces that first-commit files of the group and bulk jobs (6, 9, 10, 22, 25) import
// (using) without calling anything in them.

namespace Welririx.Generic { }
namespace Welririx.Common.CaseSummaryReport { }
namespace Welririx.Corrections.WorkProgram { }
namespace Welririx.Cat { }
namespace Welririx.Profile { }
namespace Welririx.Corrections.Common { }
namespace Welririx.Common.CustomerProfile { }
namespace Welririx.Common.PropertyProfile { }
namespace Welririx.Corrections.CaseProfile { }
namespace Welririx.CDR.Course { }
namespace Welririx.UI.Web.Globalization { }
