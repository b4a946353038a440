// Own namespaces the scripts import but take nothing from.
namespace solvoLix.SharedData { }
namespace solvoLix.Service { }
namespace solvoLix.Logic { }
namespace solvoLix.Utils { }
namespace solvoLix.Util { }
namespace solvoLix.UI.Tweener { }
namespace solvoLix.Define { }
namespace solvoLix.Plugin { }
namespace solvoLix.Export.Data { }
namespace solvoLix.EventClass { }
namespace solvoLix.Data { }
namespace solvoLix.Animation { }
namespace ZZUtils { }
