/*
 * Declares a static class that holds only a log4net logger and no other members.
 */
using log4net;

namespace DalmeVio.Lanverex {
  public static class Pcdsym {
    static ILog log = LogManager.GetLogger(typeof(Pcdsym));

  }
}
