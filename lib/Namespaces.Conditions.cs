// Namespaces that the first-commit files of conditions, condition types and the copy of planning
// conditions to a group (jobs 8, 19 and 23) import (using) without calling anything in them.

namespace Welririx.Core.Queuing { }
namespace Welririx.Core.Data.Query { }
namespace Welririx.Core.Collections { }
namespace Welririx.MessageQueueManager { }
namespace Welririx.People { }
namespace Welririx.Contractors { }
namespace Welririx.Licensing { }
namespace Welririx.LocationO { }
