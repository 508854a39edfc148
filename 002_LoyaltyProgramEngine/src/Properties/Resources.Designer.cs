namespace LoyaltyProgramEngine.Properties {
    /// <summary>
    ///   Класс ресурса со строгой типизацией для поиска локализованных строк и т.д.
    /// </summary>
    // Этот класс был автоматически создан при помощи StronglyTypedResourceBuilder
    // класс с помощью таких средств, как ResGen или Visual Studio.
    // Для добавления или удаления члена измените файл .ResX и снова запустите ResGen
    // с параметром /str или перестройте свой проект VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        /// <summary>
        ///   Возвращает кэшированный экземпляр ResourceManager, использованный этим классом.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("LoyaltyProgramEngine.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Перезаписывает свойство CurrentCulture текущего потока для всех
        ///   обращений к ресурсу с помощью этого класса ресурса со строгой типизацией.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        public static string ActivateCertificateActionName {
            get {
                return ResourceManager.GetString("ActivateCertificateActionName", resourceCulture);
            }
        }
        
        public static string AdditionalBonusFixedSumActionDefaultCheque {
            get {
                return ResourceManager.GetString("AdditionalBonusFixedSumActionDefaultCheque", resourceCulture);
            }
        }
        
        public static string AmountOfProducts {
            get {
                return ResourceManager.GetString("AmountOfProducts", resourceCulture);
            }
        }
        
        public static string AuthGuestByCard {
            get {
                return ResourceManager.GetString("AuthGuestByCard", resourceCulture);
            }
        }
        
        public static string AuthGuestByPhone {
            get {
                return ResourceManager.GetString("AuthGuestByPhone", resourceCulture);
            }
        }
        
        public static string CertificateShouldNotBeEmptyFormat {
            get {
                return ResourceManager.GetString("CertificateShouldNotBeEmptyFormat", resourceCulture);
            }
        }
        
        public static string CodeCantBeNull {
            get {
                return ResourceManager.GetString("CodeCantBeNull", resourceCulture);
            }
        }
        
        public static string ComboGroupLogFormat {
            get {
                return ResourceManager.GetString("ComboGroupLogFormat", resourceCulture);
            }
        }
        
        public static string CompareOperationEqual {
            get {
                return ResourceManager.GetString("CompareOperationEqual", resourceCulture);
            }
        }
        
        public static string CompareOperationGreater {
            get {
                return ResourceManager.GetString("CompareOperationGreater", resourceCulture);
            }
        }
        
        public static string CompareOperationGreaterOrEqual {
            get {
                return ResourceManager.GetString("CompareOperationGreaterOrEqual", resourceCulture);
            }
        }
        
        public static string CompareOperationLess {
            get {
                return ResourceManager.GetString("CompareOperationLess", resourceCulture);
            }
        }
        
        public static string CompareOperationLessOrEqual {
            get {
                return ResourceManager.GetString("CompareOperationLessOrEqual", resourceCulture);
            }
        }
        
        public static string CompareOperationMultiply {
            get {
                return ResourceManager.GetString("CompareOperationMultiply", resourceCulture);
            }
        }
        
        public static string CouponWontBeActivated {
            get {
                return ResourceManager.GetString("CouponWontBeActivated", resourceCulture);
            }
        }
        
        public static string DiscountByCodeOperationLog {
            get {
                return ResourceManager.GetString("DiscountByCodeOperationLog", resourceCulture);
            }
        }
        
        public static string FixedPriceSuffix {
            get {
                return ResourceManager.GetString("FixedPriceSuffix", resourceCulture);
            }
        }
        
        public static string FixedSumDiscountOperationLog {
            get {
                return ResourceManager.GetString("FixedSumDiscountOperationLog", resourceCulture);
            }
        }
        
        public static string FixedSumIncreaseOperationLog {
            get {
                return ResourceManager.GetString("FixedSumIncreaseOperationLog", resourceCulture);
            }
        }
        
        public static string FreeProductSuffix {
            get {
                return ResourceManager.GetString("FreeProductSuffix", resourceCulture);
            }
        }
        
        public static string GuestProfileModelValidatorTooBigSum {
            get {
                return ResourceManager.GetString("GuestProfileModelValidatorTooBigSum", resourceCulture);
            }
        }
        
        public static string Hold {
            get {
                return ResourceManager.GetString("Hold", resourceCulture);
            }
        }
        
        public static string LorleroWebInvalidActionWithAnonymousDiscount {
            get {
                return ResourceManager.GetString("LorleroWebInvalidActionWithAnonymousDiscount", resourceCulture);
            }
        }
        
        public static string BraratroWebAutoDishAnonimousDisocuntProgramName {
            get {
                return ResourceManager.GetString("BraratroWebAutoDishAnonimousDisocuntProgramName", resourceCulture);
            }
        }
        
        public static string BraratroWebAutoOrderAnonimousDisocuntProgramName {
            get {
                return ResourceManager.GetString("BraratroWebAutoOrderAnonimousDisocuntProgramName", resourceCulture);
            }
        }
        
        public static string BraratroWebManualOrderAnonimousDisocuntProgramName {
            get {
                return ResourceManager.GetString("BraratroWebManualOrderAnonimousDisocuntProgramName", resourceCulture);
            }
        }
        
        public static string BraratroWebNthDishAsPresentProgramBalance {
            get {
                return ResourceManager.GetString("BraratroWebNthDishAsPresentProgramBalance", resourceCulture);
            }
        }
        
        public static string InvalidProductFilterValue {
            get {
                return ResourceManager.GetString("InvalidProductFilterValue", resourceCulture);
            }
        }
        
        public static string OperationFreeProductLog {
            get {
                return ResourceManager.GetString("OperationFreeProductLog", resourceCulture);
            }
        }
        
        public static string OverdraftEnabledWithLimitSumCantBeEmpty {
            get {
                return ResourceManager.GetString("OverdraftEnabledWithLimitSumCantBeEmpty", resourceCulture);
            }
        }
        
        public static string PaymentActionDefaultCheque {
            get {
                return ResourceManager.GetString("PaymentActionDefaultCheque", resourceCulture);
            }
        }
        
        public static string PaymentActionDefaultNotification {
            get {
                return ResourceManager.GetString("PaymentActionDefaultNotification", resourceCulture);
            }
        }
        
        public static string PaymentActionName {
            get {
                return ResourceManager.GetString("PaymentActionName", resourceCulture);
            }
        }
        
        public static string PresentProductsMustBeSet {
            get {
                return ResourceManager.GetString("PresentProductsMustBeSet", resourceCulture);
            }
        }
        
        public static string PrintServiceUnimplementedHint {
            get {
                return ResourceManager.GetString("PrintServiceUnimplementedHint", resourceCulture);
            }
        }
        
        public static string ProductAmountCanNotBeMultipleOfZero {
            get {
                return ResourceManager.GetString("ProductAmountCanNotBeMultipleOfZero", resourceCulture);
            }
        }
        
        public static string ProductAmountCanNotBeNegative {
            get {
                return ResourceManager.GetString("ProductAmountCanNotBeNegative", resourceCulture);
            }
        }
        
        public static string ProductCountMasksEmpty {
            get {
                return ResourceManager.GetString("ProductCountMasksEmpty", resourceCulture);
            }
        }
        
        public static string RefillWalletActionDefaultSms {
            get {
                return ResourceManager.GetString("RefillWalletActionDefaultSms", resourceCulture);
            }
        }
        
        public static string RefillWalletPercentActionDefaultCheque {
            get {
                return ResourceManager.GetString("RefillWalletPercentActionDefaultCheque", resourceCulture);
            }
        }
        
        public static string RequredBonusesAmountForTheNextGift {
            get {
                return ResourceManager.GetString("RequredBonusesAmountForTheNextGift", resourceCulture);
            }
        }
        
        public static string ResetBalanceActionName {
            get {
                return ResourceManager.GetString("ResetBalanceActionName", resourceCulture);
            }
        }
        
        public static string SumCantBeEmptyWithCurrentPeriodicity {
            get {
                return ResourceManager.GetString("SumCantBeEmptyWithCurrentPeriodicity", resourceCulture);
            }
        }
        
        public static string TemplateCompilationExceptionMessage {
            get {
                return ResourceManager.GetString("TemplateCompilationExceptionMessage", resourceCulture);
            }
        }
        
        public static string TotalBonusesAmount {
            get {
                return ResourceManager.GetString("TotalBonusesAmount", resourceCulture);
            }
        }
        
        public static string WalletBalanceConditionName {
            get {
                return ResourceManager.GetString("WalletBalanceConditionName", resourceCulture);
            }
        }
        
        public static string WalletShouldNotBeEmptyFormat {
            get {
                return ResourceManager.GetString("WalletShouldNotBeEmptyFormat", resourceCulture);
            }
        }
        
        public static string YouGotAPresentDish {
            get {
                return ResourceManager.GetString("YouGotAPresentDish", resourceCulture);
            }
        }
    }
}
