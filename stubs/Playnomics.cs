// Stands in for the Playnomics analytics plug-in (namespace PlaynomicsPlugin): our own small
// replacement. It sends nothing anywhere: each call is kept as a line in calls and printed with Debug.Log.
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace PlaynomicsPlugin
{
    public enum TransactionType { BuyItem, CurrencyConvert }

    public enum CurrencyType { USD }

    public class TransactionCurrency
    {
        public float value;
        public string currency;     // a real currency's code or a virtual currency's name

        public static TransactionCurrency createReal(float value, CurrencyType type)
        {
            return new TransactionCurrency { value = value, currency = type.ToString() };
        }

        public static TransactionCurrency createVirtual(float value, string name)
        {
            return new TransactionCurrency { value = value, currency = name };
        }

        public override string ToString()
        {
            return value.ToString(CultureInfo.InvariantCulture) + " " + currency;
        }
    }

    public class PlaynomicsInternal
    {
        public static readonly PlaynomicsInternal instance = new PlaynomicsInternal();

        public List<string> calls = new List<string>();

        public void startPlaynomics(long applicationId)
        {
            Record("startPlaynomics(" + applicationId + ")");
        }

        public void userInfo(string type, string country, string subdivision, string sex, string birthday, string source, string sourceCampaign)
        {
            Record("userInfo(" + string.Join(", ", Show(type), Show(country), Show(subdivision), Show(sex), Show(birthday), Show(source), Show(sourceCampaign)) + ")");
        }

        public void transaction(long transactionId, TransactionType type, TransactionCurrency[] currencies, string itemId, double? quantity, string otherUserId)
        {
            Record("transaction(" + transactionId + ", " + type + ", [" + string.Join<TransactionCurrency>(", ", currencies) + "], " + Show(itemId) + ", "
                + (quantity.HasValue ? quantity.Value.ToString(CultureInfo.InvariantCulture) : "null") + ", " + Show(otherUserId) + ")");
        }

        static string Show(string value)
        {
            return value ?? "null";
        }

        void Record(string call)
        {
            calls.Add(call);
            Debug.Log("Playnomics: " + call);
        }
    }
}
