// Namespaces of the galratro core that its files name only in `using` lines; no type in them is used.
namespace Functionality { }
namespace galratro.database.remote { }
namespace galratro.domain.bluetoothdevice { }
namespace galratro.infra.device { }
namespace galratro.service { }
