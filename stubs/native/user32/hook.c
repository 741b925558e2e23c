/*
 * Stand-in for the Windows hook calls of user32 (SetWindowsHookEx, UnhookWindowsHookEx,
 * CallNextHookEx) that 005_ClonerMetro's keyboard hook makes:
 *   [DllImport("user32")] IntPtr SetWindowsHookEx(int idHook, HookProc lpfn, IntPtr hMod, uint threadId);
 *   [DllImport("user32")] bool UnhookWindowsHookEx(IntPtr hhk);
 *   [DllImport("user32")] IntPtr CallNextHookEx(IntPtr hhk, int nCode, IntPtr wParam, IntPtr lParam);
 * There is no Windows input system here to call a hook: a hook is recorded and gets a handle,
 * removing it forgets it, and as no other hook follows, CallNextHookEx gives 0.
 */
#include <pthread.h>
#include <stddef.h>
#include <stdint.h>

#define MAX_HOOKS 64

typedef struct
{
    int id;
    void *proc;
    int used;
} hook_entry;

static hook_entry hooks[MAX_HOOKS];
static pthread_mutex_t hooks_lock = PTHREAD_MUTEX_INITIALIZER;

/* Handles are the table index + 1, so 0 (NULL) stays the failure value. */
void *SetWindowsHookEx(int idHook, void *lpfn, void *hMod, unsigned int dwThreadId)
{
    intptr_t i, handle = 0;
    (void)hMod;
    (void)dwThreadId;
    if (lpfn == NULL)
        return NULL;
    pthread_mutex_lock(&hooks_lock);
    for (i = 0; i < MAX_HOOKS; i++)
    {
        if (!hooks[i].used)
        {
            hooks[i].id = idHook;
            hooks[i].proc = lpfn;
            hooks[i].used = 1;
            handle = i + 1;
            break;
        }
    }
    pthread_mutex_unlock(&hooks_lock);
    return (void *)handle;
}

int UnhookWindowsHookEx(void *hhk)
{
    intptr_t i = (intptr_t)hhk - 1;
    int ok = 0;
    pthread_mutex_lock(&hooks_lock);
    if (i >= 0 && i < MAX_HOOKS && hooks[i].used)
    {
        hooks[i].used = 0;
        ok = 1;
    }
    pthread_mutex_unlock(&hooks_lock);
    return ok;
}

intptr_t CallNextHookEx(void *hhk, int nCode, intptr_t wParam, intptr_t lParam)
{
    (void)hhk;
    (void)nCode;
    (void)wParam;
    (void)lParam;
    return 0;
}
