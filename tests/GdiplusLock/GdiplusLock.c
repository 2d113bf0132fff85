/* The tests' containment of a libgdiplus fault (not a stand-in). libgdiplus keeps state that several threads share
   without a lock: all text is laid out through one Pango font map, which Pango does not make thread-safe, and a
   brush, pen, image or font object caches what it draws with inside itself. The POS draws on more than one thread at
   once (the customer's display runs its own window thread beside the till's; the invoice printer prints on its own
   thread while the till paints), and two threads in libgdiplus at the same time corrupt the heap (GLib's "corrupted
   double-linked list detected", then a native abort in free, mostly as the finalizer deletes a font). This library,
   which the test host maps in place of libgdiplus (mono.config, which Tests.csproj makes from Mono's own), lets one
   thread at a time into libgdiplus: each Gdip* function that libgdiplus exports (GdiplusCalls.h, which Tests.csproj
   lists with nm) takes one lock, hands its arguments, as they came, to libgdiplus's own function (which it links),
   and gives back what that returns. */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <pthread.h>

static pthread_mutex_t lock = PTHREAD_RECURSIVE_MUTEX_INITIALIZER_NP;

__attribute__((visibility("hidden"), used)) void gdiplus_enter(void) { pthread_mutex_lock(&lock); }
__attribute__((visibility("hidden"), used)) void gdiplus_leave(void) { pthread_mutex_unlock(&lock); }

/* libgdiplus's functions, in the order of GdiplusCalls.h. */
#define LOCKED(name) #name,
static const char *names[] = {
#include "GdiplusCalls.h"
};
#undef LOCKED
__attribute__((visibility("hidden"))) void *gdiplus_real[sizeof names / sizeof names[0]];

__attribute__((constructor)) static void find_real(void)
{
	for (unsigned i = 0; i < sizeof names / sizeof names[0]; i++)
		gdiplus_real[i] = dlsym(RTLD_NEXT, names[i]);
}

/* Each function: the argument registers saved, the lock taken, the registers back, the caller's first 128 bytes of
   stack arguments copied below, libgdiplus's function called, the lock let go, its result returned. */
#define STRING(x) #x
#if defined(__aarch64__)
#define LOCKED_AT(name, i) asm(".text\n.global " #name "\n.type " #name ", %function\n" #name ":\n" \
	"sub sp, sp, #224\n stp x29, x30, [sp, #208]\n add x29, sp, #208\n" \
	"stp x0, x1, [sp]\n stp x2, x3, [sp, #16]\n stp x4, x5, [sp, #32]\n stp x6, x7, [sp, #48]\n" \
	"stp q0, q1, [sp, #64]\n stp q2, q3, [sp, #96]\n stp q4, q5, [sp, #128]\n stp q6, q7, [sp, #160]\n str x8, [sp, #192]\n" \
	"bl gdiplus_enter\n" \
	"ldp x0, x1, [sp]\n ldp x2, x3, [sp, #16]\n ldp x4, x5, [sp, #32]\n ldp x6, x7, [sp, #48]\n" \
	"ldp q0, q1, [sp, #64]\n ldp q2, q3, [sp, #96]\n ldp q4, q5, [sp, #128]\n ldp q6, q7, [sp, #160]\n ldr x8, [sp, #192]\n" \
	"sub sp, sp, #128\n mov x9, #0\n1: add x10, sp, #352\n ldr x10, [x10, x9]\n str x10, [sp, x9]\n add x9, x9, #8\n cmp x9, #128\n b.ne 1b\n" \
	"adrp x16, gdiplus_real\n add x16, x16, :lo12:gdiplus_real\n ldr x16, [x16, #8*" STRING(i) "]\n blr x16\n" \
	"add sp, sp, #128\n str x0, [sp]\n str q0, [sp, #64]\n" \
	"bl gdiplus_leave\n" \
	"ldr x0, [sp]\n ldr q0, [sp, #64]\n ldp x29, x30, [sp, #208]\n add sp, sp, #224\n ret\n");
#elif defined(__x86_64__)
#define LOCKED_AT(name, i) asm(".text\n.global " #name "\n.type " #name ", @function\n" #name ":\n" \
	"pushq %rbp\n movq %rsp, %rbp\n subq $192, %rsp\n" \
	"movq %rdi, (%rsp)\n movq %rsi, 8(%rsp)\n movq %rdx, 16(%rsp)\n movq %rcx, 24(%rsp)\n movq %r8, 32(%rsp)\n movq %r9, 40(%rsp)\n movq %rax, 48(%rsp)\n" \
	"movdqu %xmm0, 64(%rsp)\n movdqu %xmm1, 80(%rsp)\n movdqu %xmm2, 96(%rsp)\n movdqu %xmm3, 112(%rsp)\n" \
	"movdqu %xmm4, 128(%rsp)\n movdqu %xmm5, 144(%rsp)\n movdqu %xmm6, 160(%rsp)\n movdqu %xmm7, 176(%rsp)\n" \
	"call gdiplus_enter\n" \
	"movq (%rsp), %rdi\n movq 8(%rsp), %rsi\n movq 16(%rsp), %rdx\n movq 24(%rsp), %rcx\n movq 32(%rsp), %r8\n movq 40(%rsp), %r9\n" \
	"movdqu 64(%rsp), %xmm0\n movdqu 80(%rsp), %xmm1\n movdqu 96(%rsp), %xmm2\n movdqu 112(%rsp), %xmm3\n" \
	"movdqu 128(%rsp), %xmm4\n movdqu 144(%rsp), %xmm5\n movdqu 160(%rsp), %xmm6\n movdqu 176(%rsp), %xmm7\n" \
	"subq $128, %rsp\n xorl %r10d, %r10d\n1: movq 16(%rbp,%r10), %r11\n movq %r11, (%rsp,%r10)\n addq $8, %r10\n cmpq $128, %r10\n jne 1b\n" \
	"movq 176(%rsp), %rax\n movq gdiplus_real+8*" STRING(i) "(%rip), %r11\n call *%r11\n" \
	"addq $128, %rsp\n movq %rax, (%rsp)\n movdqu %xmm0, 64(%rsp)\n" \
	"call gdiplus_leave\n" \
	"movq (%rsp), %rax\n movdqu 64(%rsp), %xmm0\n leave\n ret\n");
#endif
#define LOCKED_COUNTED(name, i) LOCKED_AT(name, i)
#define LOCKED(name) LOCKED_COUNTED(name, __COUNTER__)
#include "GdiplusCalls.h"
