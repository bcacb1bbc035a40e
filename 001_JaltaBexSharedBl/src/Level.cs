/*
 * Builds ObjectLevel instances lazily from a static level table and caches them by level number.
 * Current, Next and Previous are resolved relative to the owner's level. Upgrade checks that a
 * next level exists and that its targets are reached, spends its price through the steward, raises
 * the owner's level by one and fires OnLevelChange. Enumeration walks the static levels in
 * ascending order through the same cache.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using JaltaBex.Shared.Bl.Extensions;
using JaltaBex.Shared.Dto.Entity;
using ILevelStaticData = JaltaBex.Shared.StaticData.ILevel;
using ObjectLevelStaticData = JaltaBex.Shared.StaticData.ObjectLevel;

namespace JaltaBex.Shared.Bl
{
	public class Level<T> : IEnumerable<T>
		where T: ObjectLevel
	{
		private readonly ILevel _owner;
		private readonly ILevelStaticData _staticData;
		/// <summary>
		/// Each entry is created on its first lookup and reused afterwards.
		/// </summary>
		private readonly Dictionary<int, T> _levels = new Dictionary<int, T>();

		public event Action<Level<T>, int> OnLevelChange = (a, h) => { };

		private readonly ILevel _target;

		public Level(ILevel owner, ILevelStaticData staticData, ILevel target)
		{
			_owner = owner;
			_staticData = staticData;
			_target = target;
		}

		public T this[int level] => GetLevel(level);

		public T Current => GetLevel(_owner.GetLevel());

		private T GetLevel(int levelNumber)
		{
			if (_levels.TryGetValue(levelNumber, out var l))
				return l;
			var staticData = _staticData.GetLevels().FirstOrDefault(x => x.Level == levelNumber);
			// A missing number (for example, Next at the top level) returns null and caches
			// nothing, so a later lookup scans the table again.
			if (staticData == null)
				return null;
			l = (T) ObjectLevel.CreateInstance(staticData, _target);
			_levels.Add(levelNumber, l);
			return l;
		}

		public T Next => GetLevel(_owner.GetLevel() + 1);

		public bool HasNext => GetLevel(_owner.GetLevel() + 1) != null;

		public T Previous => GetLevel(_owner.GetLevel() - 1);

		public ILevel Target => _target;

		public void Upgrade(Steward steward)
		{
			if (!HasNext)
				throw new InvalidOperationException("Can't upgrade level. Max level is reached.");
			var next = Next;
			if (!next.IsTargetsReached)
				throw new InvalidOperationException(
					$"Can't upgrade for level {next.Number}. Targets is not reached. Target level is {_target?.GetLevel() ?? -1}. Owner level is {_owner?.GetLevel() ?? -1}");
			if (!next.UpgradePrice.IsNullOrEmpty()) {
				steward.Spend(next.UpgradePrice);
			}
			// The level is raised only after Spend returns, so if Spend throws, the owner's level
			// is left unchanged.
			_owner.SetLevel(_owner.GetLevel() + 1);
			OnLevelChange(this, _owner.GetLevel());
		}

		IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

		public IEnumerator<T> GetEnumerator()
		{
			foreach (ObjectLevelStaticData level in _staticData.GetLevels().OrderBy(x=>x.Level))
			{
				yield return GetLevel(level.Level);
			}
		}
	}
}
