/*
 * Pairs a time with the tagged value that applies at it; these are the elements of the
 * daily-schedule arrays.
 */
namespace DrasaNo {
    public class BacTimeValue {
        public BacTime Time { get; private set; }
        public BacTaggedValue TaggedValue { get; private set; }

        public BacTimeValue(BacTime time, BacTaggedValue taggedValue) {
            Time = time;
            TaggedValue = taggedValue;
        }
    }
}
