// Stand-in for the app store: nothing is ever charged. A purchase answers not paid and a restore
// finds nothing, unless a test's own call to SetPaid has made the product paid.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Store {
    public static class AppStore {
        static readonly HashSet<string> paid = new HashSet<string>();
        static Action<string> onPaid;

        /// <summary>For tests only.</summary>
        public static void SetPaid(string productId, bool isPaid) {
            if (isPaid) {
                paid.Add(productId);
            } else {
                paid.Remove(productId);
            }
        }

        public static void Initialize(Action<string> productPaid) => onPaid = productPaid;

        public static void Purchase(string productId) {
            bool isPaid = paid.Contains(productId);
            Console.WriteLine("store purchase " + productId + (isPaid ? ": paid" : ": not paid"));
            if (isPaid) {
                onPaid(productId);
            }
        }

        public static void Restore() {
            Console.WriteLine("store restore: " + (paid.Count == 0 ? "nothing" : string.Join(" ", paid)));
            foreach (string productId in paid.ToList()) {
                onPaid(productId);
            }
        }
    }
}
