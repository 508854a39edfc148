namespace Brarovo.Front.Api.MStarFiscalRegister.Resources {
    /// <summary>
    ///   Класс ресурса со строгой типизацией для поиска локализованных строк и пр.
    /// </summary>
    // Этот класс создан автоматически классом StronglyTypedResourceBuilder
    // с помощью такого средства, как ResGen или Visual Studio.
    // Чтобы добавить или удалить член, измените файл .ResX и снова запустите ResGen,
    // передав параметр /str или перестройте свой проект VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class AlfaProtocolResources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal AlfaProtocolResources() {
        }
        
        /// <summary>
        ///   Возвращает кэшированный экземпляр ResourceManager, использованный этим классом.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Brarovo.Front.Api.MStarFiscalRegister.Resources.AlfaProtocolResources", typeof(AlfaProtocolResources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Перезаписывает свойство CurrentUICulture текущего потока для всех
        ///   обращений к ресурсу с помощью этого класса ресурса со строгой типизацией.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Аннуляция не поддерживается.
        /// </summary>
        internal static string Error_CancellationNotSupported {
            get {
                return ResourceManager.GetString("Error_CancellationNotSupported", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Тип оплаты, выбранный для начисления скидки и наценки не поддерживается.
        /// </summary>
        internal static string Error_DiscountNotSupported {
            get {
                return ResourceManager.GetString("Error_DiscountNotSupported", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на В конфигурации фискального регистратора отсутствует тип оплаты «карта/кредит/дебет».
        /// </summary>
        internal static string Error_NoCardPaymentTypeFound {
            get {
                return ResourceManager.GetString("Error_NoCardPaymentTypeFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на В конфигурации фискального регистратора отсутствует тип оплаты «наличные».
        /// </summary>
        internal static string Error_NoCashPaymentTypeFound {
            get {
                return ResourceManager.GetString("Error_NoCashPaymentTypeFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на В конфигурации фискального регистратора для «зачет аванса» не найден код расчета платежа.
        /// </summary>
        internal static string Error_NoConsiderationTypeFound {
            get {
                return ResourceManager.GetString("Error_NoConsiderationTypeFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на В конфигурации фискального регистратора отсутствует тип оплаты «кредит».
        /// </summary>
        internal static string Error_NoCreditTypeFound {
            get {
                return ResourceManager.GetString("Error_NoCreditTypeFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на В конфигурации фискального регистратора для «предоплата» не найден код расчета платежа.
        /// </summary>
        internal static string Error_NoPrepaymentTypeFound {
            get {
                return ResourceManager.GetString("Error_NoPrepaymentTypeFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Код расчета не найден ни для одного идентификатора платежа..
        /// </summary>
        internal static string Error_PaymentIdNotFound {
            get {
                return ResourceManager.GetString("Error_PaymentIdNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Ошибка открытия серийного порта {0}: {1}.
        /// </summary>
        internal static string Error_PortOpen {
            get {
                return ResourceManager.GetString("Error_PortOpen", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Округление не поддерживается.
        /// </summary>
        internal static string Error_RoundingNotSupported {
            get {
                return ResourceManager.GetString("Error_RoundingNotSupported", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Сумма округления превышает лимит округления ККМ.
        /// </summary>
        internal static string Error_RoundingSumExceedsLimit {
            get {
                return ResourceManager.GetString("Error_RoundingSumExceedsLimit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Для чековых корректировок без корректировки излишне оплаченной суммы поддерживается только 1 налог.
        /// </summary>
        internal static string Error_SingleVatSupportedInCorrection {
            get {
                return ResourceManager.GetString("Error_SingleVatSupportedInCorrection", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на ККМ не сконфигурирован для выбранного типа системы налогообложения.
        /// </summary>
        internal static string Error_TaxationSystemNotFound {
            get {
                return ResourceManager.GetString("Error_TaxationSystemNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на В конфигурации фискального регистратора отсутствует тип оплаты «передача».
        /// </summary>
        internal static string Error_TransferTypeNotFound {
            get {
                return ResourceManager.GetString("Error_TransferTypeNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на В конфигурации фискального регистратора отсутствует ставка НДС с процентом {0}.
        /// </summary>
        internal static string Error_VatNotFound {
            get {
                return ResourceManager.GetString("Error_VatNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Суммы всех НДС ({0}) должны совпадать с суммой чека ({1}).
        /// </summary>
        internal static string Error_VatSumMustBeEqualToPayments {
            get {
                return ResourceManager.GetString("Error_VatSumMustBeEqualToPayments", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Печать счетов не поддерживается.
        /// </summary>
        internal static string Info_BillNotSupported {
            get {
                return ResourceManager.GetString("Info_BillNotSupported", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Устройство запущено.
        /// </summary>
        internal static string Info_DeviceStartedState {
            get {
                return ResourceManager.GetString("Info_DeviceStartedState", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Ошибка при запуске устройства.
        /// </summary>
        internal static string Info_DeviceStoppedState {
            get {
                return ResourceManager.GetString("Info_DeviceStoppedState", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Выполнение команд напрямую не поддерживается.
        /// </summary>
        internal static string Info_DirectIoNotSupported {
            get {
                return ResourceManager.GetString("Info_DirectIoNotSupported", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Отрезка чека не поддерживается устройством.
        /// </summary>
        internal static string Warn_CutNotSupported {
            get {
                return ResourceManager.GetString("Warn_CutNotSupported", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Состояние денежного ящика не поддерживается.
        /// </summary>
        internal static string Warn_DrawerStateNotSupported {
            get {
                return ResourceManager.GetString("Warn_DrawerStateNotSupported", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Не реализовано.
        /// </summary>
        internal static string Warn_PrintLogoNotImplemented {
            get {
                return ResourceManager.GetString("Warn_PrintLogoNotImplemented", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Смена уже закрыта, выполнение метода SessionClose не требуется.
        /// </summary>
        internal static string Warn_SessionAlreadyIsClosed {
            get {
                return ResourceManager.GetString("Warn_SessionAlreadyIsClosed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Смена уже открыта, выполнение метода SessionBeginIfNot не требуется.
        /// </summary>
        internal static string Warn_SessionAlreadyIsOpen {
            get {
                return ResourceManager.GetString("Warn_SessionAlreadyIsOpen", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Смена открыта более 24 часов. Рекомендуется перед печатью чека выполнить метод SessionClose для ее закрытия.
        /// </summary>
        internal static string Warn_SessionIsOver24h {
            get {
                return ResourceManager.GetString("Warn_SessionIsOver24h", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на ИНН длиннее 12 символов.
        /// </summary>
        internal static string Warn_WrongCashierTinLength {
            get {
                return ResourceManager.GetString("Warn_WrongCashierTinLength", resourceCulture);
            }
        }
    }
}
