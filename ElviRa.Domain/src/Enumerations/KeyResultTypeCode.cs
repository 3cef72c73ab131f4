/*
 * Declares the fixed set of key result type codes as singleton instances. The constructor is
 * private, so no codes beyond these five can be created outside the class.
 */
namespace ElviRa.Domain.Enumerations {
    public sealed class KeyResultTypeCode : DbCode<KeyResultTypeCode>  {
        private KeyResultTypeCode(string value) : base(value) {}

        public static readonly KeyResultTypeCode IncreaseTo = new KeyResultTypeCode("IncreaseTo");
        public static readonly KeyResultTypeCode DecreaseTo = new KeyResultTypeCode("DecreaseTo");
        public static readonly KeyResultTypeCode StayAbove = new KeyResultTypeCode("StayAbove");
        public static readonly KeyResultTypeCode StayBelow = new KeyResultTypeCode("StayBelow");
        public static readonly KeyResultTypeCode AchievedOrNot = new KeyResultTypeCode("AchievedOrNot");        
    }
}
