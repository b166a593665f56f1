/*
 * Shows one owner's health diaries of a given type as a paged list that grows as more pages are
 * fetched from the application core. more requests the next page and appends it. reload empties
 * the list, bumps a generation counter and starts again from page one, and a changed Type triggers
 * reload. Each request remembers the generation current when it was sent, so pages from before a
 * reload are dropped. A reader-writer lock guards the list, and readers get a copy.
 */
using galratro.domain;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace galratro.application
{
    public class DiaryTabViewModel : ViewModelBase
    {
        private User owner;
        /// <summary>
        /// Next page to request, starting at 1. It advances only when a page comes back non-empty,
        /// so an empty page is asked for again: if page 3 returns nothing, pageIndex stays 3.
        /// </summary>
        private int pageIndex = 1;
        private string type;
        public string Type
        {
            get
            {
                return this.type;
            }
            set
            {
                if (value == this.type)
                {
                    return;
                }
                this.type = value;
                reload();
            }
        }
        private ReaderWriterLockSlim diaryLocker;
        private IList<HealthDiary> diaryList;
        /// <summary>
        /// Set while a request is outstanding, so overlapping calls to more return without asking
        /// again.
        /// </summary>
        private bool loading = false;
        private int generation = 0;

        public DiaryTabViewModel(AppCore core, User owner, string type) : base(core)
        {
            diaryLocker = new ReaderWriterLockSlim();
            diaryList = new List<HealthDiary>();
            this.owner = owner;
            this.type = type;
        }

        public override void Dispose()
        {
            base.Dispose();
            this.type = null;
            this.owner = null;
            if (this.diaryList != null)
            {
                // The list is cleared under its lock before the lock itself is disposed below.
                this.diaryLocker.EnterWriteLock();
                this.diaryList.Clear();
                this.diaryLocker.ExitWriteLock();
                this.diaryList = null;
            }
            if (this.diaryLocker != null)
            {
                this.diaryLocker.Dispose();
                this.diaryLocker = null;
            }
        }



        public event EventHandler DiaryListUpdated;

        public IList<HealthDiary> DiaryList
        {
            get
            {
                this.diaryLocker.EnterReadLock();
                var list = this.diaryList.ToList();
                this.diaryLocker.ExitReadLock();
                return list;
            }
        }

        public void more()
        {
            if (this.loading)
            {
                return;
            }
            this.loading = true;
            var requestGeneration = this.generation;
            ApplicationCore.diaries(this.owner, this.type, this.pageIndex, new AppResultHandler
            {
                Success = result =>
                {
                    var response = result as IList<HealthDiary>;
                    this.diaryLocker.EnterWriteLock();
                    // Checked under the write lock that reload also takes to bump the generation,
                    // so a page cannot be appended just after a clear it predates.
                    if (requestGeneration != this.generation)
                    {
                        this.diaryLocker.ExitWriteLock();
                        return;
                    }
                    foreach (var dairy in response)
                    {
                        this.diaryList.Add(dairy);
                    }
                    if(response.Count  > 0)
                    {
                        this.pageIndex++;
                    }
                    this.diaryLocker.ExitWriteLock();
                    this.loading = false;
                    this.DiaryListUpdated?.Invoke(this, EventArgs.Empty);
                },
                Fail = ex =>
                {
                    // A stale failure leaves loading alone, because reload has already reset it
                    // for the newer request.
                    if (requestGeneration != this.generation)
                    {
                        return;
                    }
                    this.loading = false;
                    triggerException(ex);
                }
            });
        }
        /// <summary>
        /// The clear is not blocked by the loading flag; a page requested before it is discarded
        /// when it arrives.
        /// </summary>
        public void reload()
        {
            this.diaryLocker.EnterWriteLock();
            diaryList.Clear();
            this.generation++;
            this.diaryLocker.ExitWriteLock();
            this.pageIndex = 1;
            this.loading = false;
            more();
        }

    }
}
