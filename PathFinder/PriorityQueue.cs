/*
 * Keeps fields in a SortedList keyed by Cost, with a list of fields for each distinct cost. Pop
 * returns the first-added field of the lowest cost, or null when empty. Remove looks a field up by
 * its current Cost, so a field's cost must not change between Add and Remove.
 */
using System.Collections.Generic;

namespace PathFinder
{
	public class PriorityQueue {
		private SortedList<float, List<Field>> queue = new SortedList<float, List<Field>>();

		public void Add(Field field) {
			float cost = field.Cost;
			List<Field> fields;

			if (queue.TryGetValue(cost, out fields)) {
				fields.Add(field);
			} else {
				fields = new List<Field>();
				fields.Add(field);

				queue.Add(cost, fields);				
			}
		}

		public void Remove(Field field) {
			float cost = field.Cost;
			List<Field> fields;

			if(queue.TryGetValue(cost, out fields)) {
				if (fields.Count == 1) {
					queue.Remove(cost);
				} else {
					fields.Remove(field);
				}
			}
		}

		public void Clear() {
			queue.Clear();
		}

		public Field Pop() {
			if (queue.Count == 0) {
				return null;
			}

			IEnumerator<KeyValuePair<float, List<Field>>> enumerator = queue.GetEnumerator();

			enumerator.MoveNext();
			List<Field>.Enumerator fieldEnum = enumerator.Current.Value.GetEnumerator();

			fieldEnum.MoveNext();
			Field minCostField = fieldEnum.Current;

			// The bucket is dropped when its last field is taken, so the first key is always a
			// non-empty list.
			if (enumerator.Current.Value.Count == 1) {
				queue.Remove(enumerator.Current.Key);
			} else {
				enumerator.Current.Value.Remove(minCostField);
			}

			return minCostField;
		}
	}
}
