/*
 * Attaches a saved item container to a scene object and lets other code queue items for the main
 * storage. On Start each Storage fetches or registers its SaveableStorage with StorageManager
 * under its furnitureOnSceneIndex and records itself as the static main storage if its data says
 * so. It then flushes the shared queue into the main storage, stacking items by index.
 */
using UnityEngine;
using System.Collections.Generic;

public class Storage : MonoBehaviour
{
        [System.NonSerialized]
        public static Storage mainStorage;
        public AudioClip openSound;
        public SaveableStorage storage;
        /// <summary>
        /// Shared queue; AddRemainingItems empties it by setting it to null, and the next
        /// AddToItemsToBeAdded creates a new list.
        /// </summary>
        [System.NonSerialized]
        public static List<Item> itemsToBeAdded = new List<Item>();

        void Start()
        {
                LoadStorage(storage.furnitureOnSceneIndex);
                AddRemainingItemsOnMainStorage();
        }

        void FindMainStorage()
        {
                if (storage.isMainStorage)
                        mainStorage = this;    
        }

        /// <summary>
        /// Does nothing until a main storage has registered, and Unity's object test also fails for
        /// a destroyed one, so queued items wait.
        /// </summary>
        public static void AddRemainingItemsOnMainStorage()
        {
            if (mainStorage)
                    mainStorage.AddRemainingItems();
        }

        void AddRemainingItems()
        {
                int itemsToBeAddedCount = 0;
                if (itemsToBeAdded != null)
                        itemsToBeAddedCount = itemsToBeAdded.Count;

                // An item stacks onto the first stored item with the same index; otherwise a copy
                // is added. Two queued items of one index with counts 2 and 3 give one stored item
                // of count 5.
                for (int i = 0; i < itemsToBeAddedCount; i++)
                {
                            if (CanStack(itemsToBeAdded[i].index))
                                StackItemInStorage(itemsToBeAdded[i]);
                                else
                                AddNewItemInStorage(itemsToBeAdded[i]);
                }

                itemsToBeAdded = null;
    }

        public static void AddToItemsToBeAdded(Item itemToBeAdded)
        {
                if (itemsToBeAdded == null)
                        itemsToBeAdded = new List<Item>();

                itemsToBeAdded.Add(itemToBeAdded);
    }

        bool CanStack(ItemIndex itemIndex)
        {
                foreach (Item item in storage.itemsStored)
                {
                        if (itemIndex == item.index)
                                        return (true);
                }
                return (false);
        }

        void AddNewItemInStorage(Item item)
        {
                Item newItem = new Item();
                newItem.index = item.index;
                newItem.count = item.count;

                storage.itemsStored.Add(newItem);
        }

        void StackItemInStorage(Item item)
        {
                foreach (Item itemStored in storage.itemsStored)
                {
                        if (item.index == itemStored.index)
                        {
                                itemStored.count += item.count;
                                break;
                        }
                }
        }

        /// <summary>
        /// Uses the saved data for this index when StorageManager has it, otherwise registers the
        /// current data, and only then checks isMainStorage, so the saved flag decides.
        /// </summary>
        public void LoadStorage(int storageIndex)
        {
                storage.furnitureOnSceneIndex = storageIndex;
                SaveableStorage savedStorage = StorageManager.single.FetchStorage(storage.furnitureOnSceneIndex);
                if (savedStorage != null)
                                storage = savedStorage;
                                else
                                StorageManager.single.AddNewStorage(storage);

                FindMainStorage();
        }
}
