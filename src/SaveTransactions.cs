/*
 * Keeps a journal of save transactions that were started but not yet finished, stored as JSON in
 * PlayerPrefs under "SaveTransactions". Create loads the journal. StartTransaction numbers a new
 * entry from a rising counter and stores it, and FinishTransaction removes an entry; both write
 * the whole journal back through Save at once. HasHash tells callers whether a local save hash
 * still belongs to an open entry.
 */
using UnityEngine;
using System;
using Boomlagoon.JSON;

public class SaveTransactions : RequestDecoder<SaveTransactions>
{
    /// <summary>
    /// Highest number handed out so far. It is saved with the journal and this code only raises it,
    /// so numbers are not reused after entries are removed.
    /// </summary>
    public int lastTransactionNumber;
    public DictionaryFixed<int, SaveTransaction> transactions = new DictionaryFixed<int, SaveTransaction>();

    public SaveTransactions()
    {
    }

    public static SaveTransactions Deserialize(string s)
    {
        return DeserializeJson(JsonObject.Parse(s));
    }

    public static SaveTransactions DeserializeJson(JsonObject source)
    {
        if (source == null)
            return null;
        var journal = new SaveTransactions();
        journal.lastTransactionNumber = (int)source.GetLong("lastTransactionNumber");
        JsonObject transactionsObj = source.GetObject("transactions");
        if (transactionsObj != null)
        {
            journal.transactions = new DictionaryFixed<int, SaveTransaction>();
            foreach (var kvp in transactionsObj)
            {
                int transactionNo;
                // Keys are written with int.ToString. A leading '+' is stripped before parsing,
                // and a key that cannot be parsed becomes 0.
                int.TryParse(kvp.Key.TrimStart('+'), out transactionNo);
                var transaction = SaveTransaction.DeserializeJson(kvp.Value.Obj);
                journal.transactions.Add(transactionNo, transaction);
            }
        }
        return journal;
    }

    override public string Serialize()
    {
        return SerializeJson().ToString();
    }

    public JsonObject SerializeJson()
    {
        JsonObject saveTransactions = new JsonObject()
        {
            {"_t", "SaveTransactions"},
            {"lastTransactionNumber", lastTransactionNumber},

        };
        if (transactions != null)
        {
            JsonObject transactionsObject = new JsonObject();
            foreach (var kvp in transactions)
            {
                if (transactionsObject != null)
                {
                    transactionsObject.Add(kvp.Key.ToString(), kvp.Value.SerializeJson());
                }
            }
            saveTransactions.Add("transactions", transactionsObject);
        }
        return saveTransactions;
    }

    public int StartTransaction(SaveTransaction transaction)
    {
        // With lastTransactionNumber at 4, the new entry gets key 5, the counter becomes 5, and 5
        // is returned.
        lastTransactionNumber++;
        transactions.Add(lastTransactionNumber, transaction);
        Save();
        return lastTransactionNumber;
    }

    public void FinishTransaction(int number)
    {
        // The counter is left as it is, so a finished number is not handed out again.
        transactions.Remove(number);
        Save();
    }

    public static SaveTransactions Create()
    {
        try
        {
            // An absent or empty key gives a new, empty journal. A parse failure is logged and is
            // also treated as an empty journal.
            string saveString = PlayerPrefs.GetString("SaveTransactions");
            if (!string.IsNullOrEmpty(saveString))
            {
                return Deserialize(saveString);
            }
            return new SaveTransactions();
        }
        catch (Exception e)
        {
            Debug.LogError(e);
            return new SaveTransactions();
        }
    }

    public void Save()
    {
        try
        {
            // Failures while serializing or writing are only logged, so callers are not told when
            // the journal was not stored.
            var json = Serialize();
            PlayerPrefs.SetString("SaveTransactions", json);
            PlayerPrefs.Save();
        }
        catch (Exception e)
        {
            Debug.LogError(e);
        }
    }

    public bool HasHash(string saveHash)
    {
        foreach (var kvp in transactions)
        {
            // Scans every open entry and compares with ==, so a null hash matches an entry whose
            // LocalSaveHash is null.
            if (kvp.Value.LocalSaveHash == saveHash)
            {
                return true;
            }
        }
        return false;
    }

    public void LogTransactions()
    {
        foreach (var kvp in transactions)
        {
            Debug.Log("SAVE: transaction " + kvp.Key + ": " + kvp.Value);
        }
        Debug.Log("SAVE: transaction list done. Current index = " + lastTransactionNumber);
    }
}
