/*
 * Wraps a reference that may be null and records at construction whether it is present. An
 * implicit conversion lets a plain reference be passed wherever a MayBe is expected.
 */
namespace IXVALIN.Utils
{
    public struct MayBe<T> where T : class
    {
        private readonly T value;

        public MayBe(T value)
        {
            if (value == null)
            {
				this.value = null;
                IsNotNull = false;
                return;
            }
            this.value = value;
            IsNotNull = true;
        }

        /// <summary>
        /// Returns the null reference when the wrapper is empty rather than throwing, so check
        /// IsNull first.
        /// </summary>
        public T Value
        {
            get
            {
                return value;
            }
        }

        /// <summary>
        /// A default MayBe also reports IsNull, because IsNotNull defaults to false.
        /// </summary>
        public bool IsNotNull { get; }

        public bool IsNull { get { return !IsNotNull; } }
        
        public static implicit operator MayBe<T>(T value)
        {
            return new MayBe<T>(value);
        }
    }
}
